// The Gameplay scene's prefabs of the level elements (objectives, obstacles): the parts that only the prefab files would hold.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using alsanor.spiritbubbles.gameplay;

namespace SpiritBubbles.Host
{
    static partial class SceneValues
    {
        // A grid element's physical parts, all on the prefab's own object ("@"): body, collider, grid node.
        const string GRID_ELEMENT = "{'$type':'UnityEngine.Rigidbody2D'},{'$type':'UnityEngine.CircleCollider2D','radius':0.5},{'$type':'alsanor.spiritbubbles.gameplay.GridNodeBehaviour','rigidbody2DHere':'@'}";

        static partial void Elements(Scene scene, GameObject root)
        {
            var bootstrap = root.GetComponent<GameplayContextBootstrap>();
            if (bootstrap == null) {
                return;
            }
            // Elements job 1 (objectives): each element's prefab holds its behaviour (and a grid node where it sits in the grid).
            ObjectiveBalloonEngine balloons = bootstrap.objectiveBalloonEngine;
            balloons.balloonPrefab = Prefab("balloonPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.ObjectiveBalloonBehaviour','passedBubblesSensor':'@/sensor'}",
                "{'name':'sensor','components':[{'$type':'alsanor.spiritbubbles.gameplay.PassedBubblesSensorBehaviour','objectiveBalloon':'@'}]}");
            balloons.balloonPrefab.GetComponent<ObjectiveBalloonBehaviour>().sideFlameParticlesPrefab = Prefab("flamePrefab", "{'$type':'UnityEngine.ParticleSystem'}").transform;
            bootstrap.objectiveCollectibleEngine.collectiblePrefab = Prefab("collectiblePrefab", GRID_ELEMENT + ",{'$type':'alsanor.spiritbubbles.gameplay.ObjectiveCollectibleBehaviour','circleCollider':'@'}").GetComponent<ObjectiveCollectibleBehaviour>();
            FireObjectiveEngine fire = bootstrap.fireObjectiveEngine;
            fire.flammablePrefab = Prefab("flammablePrefab", "{'$type':'alsanor.spiritbubbles.gameplay.FireObjectiveFlammableBehaviour'}");
            fire.delimiterPrefab = Prefab("delimiterPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.FireObjectiveDelimiterBehaviour'}");
            MineCartObjectiveEngine mineCart = bootstrap.mineCartObjectiveEngine;
            mineCart.waypointPrefab = Prefab("waypointPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.MineCartWaypointBehaviour'}");
            mineCart.mineCartPrefab = Prefab("mineCartPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.MineCartBehaviour'}");
            // Elements job 3 (obstacles): an iron bubble is a grid node the magnets pull; spikes.
            bootstrap.ironBubbleEngine.prefab = Prefab("ironPrefab", GRID_ELEMENT + ",{'$type':'alsanor.spiritbubbles.gameplay.IronMagnetInfluencedBehaviour','rigidBody2D':'@'}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.IronBubbleBehaviour','circleCollider':'@','rigidBody2D':'@','ironMagnetInfluencedBehaviour':'@'}").GetComponent<IronBubbleBehaviour>();
            SpikesEngine spikes = bootstrap.spikesEngine;
            spikes.roundSpikesPrefab = Prefab("roundSpikesPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.SpikesBehaviour'}");
            spikes.rectangularSpikesPrefab = Prefab("rectangularSpikesPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.SpikesBehaviour'}");
        }

        /// <summary>A prefab (an asset, filled as a prefab file would be) holding these components ("@" its own name), and children.</summary>
        static GameObject Prefab(string name, string components, string children = "")
        {
            return EngineLoop.BuildGameObject(("{'name':'@','components':[" + components + "],'children':[" + children + "]}").Replace("@", name).Replace('\'', '"'));
        }
    }
}
