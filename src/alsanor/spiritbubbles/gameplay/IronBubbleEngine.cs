/*
 * Creates, drops, lets fall through and destroys iron bubble objects. CreateIronBubble
 * instantiates the prefab and attaches its bubble and grid node components to the matching data
 * objects. It places the object at the hex grid cell's world position and gives its
 * magnet-influence component the magnet engine as its magnet source. The other methods find the
 * behaviour from the data, so CreateIronBubble must have run for that data first.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class IronBubbleEngine : BaseEngine, IIronBubbleEngine
    {
        const float DROP_BUBBLE_RANDOM_FORCE_POWER = 150f;

        public IronBubbleBehaviour prefab;
        public HexGrid hexGrid;
        public IronMagnetEngine magnetEngine;

        public void CreateIronBubble(IronBubbleData data, int gridX, int gridY)
        {
            var gameObject = Object.Instantiate(prefab.gameObject);

            var ironBubbleBehaviour = gameObject.GetComponent<IronBubbleBehaviour>();
            var gridNodeBehaviour = gameObject.GetComponent<GridNodeBehaviour>();
            var influencedBehaviour = gameObject.GetComponent<IronMagnetInfluencedBehaviour>();

            AttachBehaviourToData(data, ironBubbleBehaviour);
            AttachBehaviourToData(data.GridNodeData, gridNodeBehaviour);

            gameObject.transform.SetParent(transform);
            gameObject.transform.position = hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));
            // Records the starting height for physics culling, so it must come after the position
            // is set.
            data.GridNodeData.physicsCullingInfo.initialYPos = gameObject.transform.position.y;

            influencedBehaviour.MagnetsProvider = magnetEngine;
        }

        public void DropIronBubble(IronBubbleData ironBubbleData)
        {
            IronBubbleBehaviour bubble = GetBehaviourFromData<IronBubbleBehaviour>(ironBubbleData);
            GameElementPhysicsSetupHelper.ConfigureForDrop(bubble);
            // The impulse has a random direction and a strength up to 150, because
            // insideUnitCircle returns vectors of length at most 1.
            bubble.rigidBody2D.AddForce(Random.insideUnitCircle * DROP_BUBBLE_RANDOM_FORCE_POWER, ForceMode2D.Impulse);
        }

        public void DestroyIronBubble(IronBubbleData data)
        {
            // Both attachments are detached; the game object is then destroyed through the bubble
            // behaviour returned by the second detach.
            DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(data.GridNodeData);
            DetachDataBehaviour<IronBubbleData, IronBubbleBehaviour>(data).DestroyGameObject();
        }

        public void MakeIronBubbleFallThrough(IronBubbleData data)
        {
            var behaviour = GetBehaviourFromData<IronBubbleBehaviour>(data);
            GameElementPhysicsSetupHelper.ConfigureForFallDown(behaviour);
        }
    }
}
