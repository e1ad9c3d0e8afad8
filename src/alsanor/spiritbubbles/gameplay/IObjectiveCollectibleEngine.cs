/*
 * Places a collectible at integer grid coordinates, destroys it, and reads its world position and
 * rotation by its ObjectiveCollectibleData.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface IObjectiveCollectibleEngine :
        IBaseEngine
    {
        void CreateCollectible(ObjectiveCollectibleData collectible, int gridX, int gridY);
        void DestroyCollectible(ObjectiveCollectibleData collectible);
        Vector2 GetWorldPosition(ObjectiveCollectibleData data);
        Quaternion GetRotation(ObjectiveCollectibleData data);
    }
}
