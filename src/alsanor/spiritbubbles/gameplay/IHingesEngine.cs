/*
 * Creates hinges one at a time, destroys one or a whole list, reads a hinge's 2D position and
 * takes the level height.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using foundation;
    using UnityEngine;

    public interface IHingesEngine : IBaseEngine
    {
        void Create(HingeData hinge);
        void Destroy(List<HingeData> hinges);
        void Destroy(HingeData hinge);
        Vector2 GetHingePosition(HingeData hingeData);
        void SetLevelHeight(float levelHeight);
    }
}
