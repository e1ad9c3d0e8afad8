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

        const string TRIGGER = "{'$type':'UnityEngine.CircleCollider2D','radius':0.5,'isTrigger':true}";
        const float BALLOON_MASS = 15.3f;

        static partial void Elements(Scene scene, GameObject root)
        {
            var bootstrap = root.GetComponent<GameplayContextBootstrap>();
            if (bootstrap == null) {
                return;
            }
            // Elements job 1 (objectives): each element's prefab holds its behaviour (and a grid node where it sits in the grid).
            ObjectiveBalloonEngine balloons = bootstrap.objectiveBalloonEngine;
            // The balloon: one body, heavy enough that its equilibrium force holds it still (BALLOON_MASS * g = 150), that the
            // elevating force lifts until the grid's bubbles stop it.
            balloons.balloonPrefab = Prefab("balloonPrefab", "{'$type':'UnityEngine.Rigidbody2D','mass':" + BALLOON_MASS + "},{'$type':'UnityEngine.CircleCollider2D','radius':0.5}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.ObjectiveBalloonBehaviour','topBalloonRigidBody':'@','passedBubblesSensor':'@/sensor'}",
                "{'name':'sensor','components':[{'$type':'alsanor.spiritbubbles.gameplay.PassedBubblesSensorBehaviour','objectiveBalloon':'@'}]}");
            balloons.balloonPrefab.GetComponent<ObjectiveBalloonBehaviour>().sideFlameParticlesPrefab = Prefab("flamePrefab", "{'$type':'UnityEngine.ParticleSystem'}").transform;
            bootstrap.objectiveCollectibleEngine.collectiblePrefab = Prefab("collectiblePrefab", GRID_ELEMENT + ",{'$type':'alsanor.spiritbubbles.gameplay.ObjectiveCollectibleBehaviour','circleCollider':'@'}").GetComponent<ObjectiveCollectibleBehaviour>();
            FireObjectiveEngine fire = bootstrap.fireObjectiveEngine;
            // Torches and waypoints: triggers that a passing shot enters.
            fire.flammablePrefab = Prefab("flammablePrefab", TRIGGER + ",{'$type':'alsanor.spiritbubbles.gameplay.FireObjectiveFlammableBehaviour','collider2d':'@'}");
            fire.delimiterPrefab = Prefab("delimiterPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.FireObjectiveDelimiterBehaviour'}");
            MineCartObjectiveEngine mineCart = bootstrap.mineCartObjectiveEngine;
            mineCart.waypointPrefab = Prefab("waypointPrefab", TRIGGER + ",{'$type':'alsanor.spiritbubbles.gameplay.MineCartWaypointBehaviour','collider':'@'}");
            mineCart.mineCartPrefab = Prefab("mineCartPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.MineCartBehaviour'}");
            // Elements job 3 (obstacles): an iron bubble is a grid node the magnets pull; spikes.
            bootstrap.ironBubbleEngine.prefab = Prefab("ironPrefab", GRID_ELEMENT + ",{'$type':'alsanor.spiritbubbles.gameplay.IronMagnetInfluencedBehaviour','rigidBody2D':'@'}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.IronBubbleBehaviour','circleCollider':'@','rigidBody2D':'@','ironMagnetInfluencedBehaviour':'@'}").GetComponent<IronBubbleBehaviour>();
            // Elements job 2 (power-ups): the cauldron along the bottom, under the cannon and above the sensor that removes what
            // falls, catches the falling bubbles and shards that charge the companion.
            CauldronBehaviour cauldron = Blank<CauldronBehaviour>("cauldron", bootstrap.levelScrollEngine);
            cauldron.transform.position = new Vector3(VIEW_X, CANNON_Y - 2f, 0);
            var trap = cauldron.gameObject.AddComponent<CauldronTrapBehaviour>();
            trap.cauldron = cauldron;
            var mouth = cauldron.gameObject.AddComponent<BoxCollider2D>();
            mouth.isTrigger = true;
            mouth.size = new Vector2(12f, 1f);
            bootstrap.cauldronsEngine.cauldrons = new[] { cauldron };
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
