/*
 * Builds and controls the fire objective's flammables and delimiters. Each kind is created in a
 * batch from value objects nested in FireObjectiveEngine, toggled lit or open by a bool, and
 * destroyed one at a time; a signal pairs a flammable with the bubble that hit it.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using UnityEngine;
    using Alsanor.Signals;
    using foundation;

    public interface IFireObjectiveEngine :
        IBaseEngine
    {
        Signal<FireObjectiveFlammableData, BubbleData> FlammableHitByBubbleSignal { get; }

        void CreateFlammables(List<FireObjectiveEngine.CreateFlammableVO> flammables);
        void ChangeFlammableLitStatus(FireObjectiveFlammableData flammable, bool isLit);
        float GetFlammableYPosition(FireObjectiveFlammableData fireObjectiveFlammableData);
        void DestroyFlammable(FireObjectiveFlammableData flammable);

        void CreateDelimiters(List<FireObjectiveEngine.CreateDelimiterVO> delimiters);
        void ChangeDelimiterOpenStatus(FireObjectiveDelimiterData delimiter, bool isOpen);
        void DestroyDelimiter(FireObjectiveDelimiterData delimiter);
    }
}
