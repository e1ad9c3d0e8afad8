/*
 * Describes one city tutorial: its id, the node path it concerns, the Trigger event that starts
 * it, and the command Type to run for it. All four are set through the constructor and kept as
 * public fields.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alsanor.Signals;
using Alsanor.Utils;
using Alsanor.Foundation;


namespace alsanor.spiritbubbles.city
{
    public class CityTutorial
    {
        public enum Trigger
        {
            LevelUnlocked,
            BuildingUnlocked,
            BuildingHasEnoughBuilders
        }

        public string tutorialId;
        public NodePath path;
        public Trigger trigger;
        public Type commandType;

        public CityTutorial(NodePath path, Trigger trigger, string tutorialId, Type commandType)
        {
            this.tutorialId = tutorialId;
            this.path = path;
            this.trigger = trigger;
            this.commandType = commandType;
        }
    }
}
