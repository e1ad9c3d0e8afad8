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

        /// <summary>
        /// Roots without a GameplayContextBootstrap get only the tutorial points.
        /// </summary>
        static partial void Elements(Scene scene, GameObject root)
        {
            foreach (GameplayTutorialAimHereRoot aimHere in root.GetComponentsInChildren<GameplayTutorialAimHereRoot>(true)) {
                // Elements job 5 (aim-here tutorial): the points of the hand's path, from the cannon up to the aim.
                aimHere.handPathPoints = new System.Collections.Generic.List<GameObject>();
                // Three points, 4 units apart, at CANNON_Y, CANNON_Y + 4 and CANNON_Y + 8.
                for (int i = 0; i < 3; i++) {
                    Transform point = Blank<Transform>("handPathPoint" + i, aimHere);
                    point.position = new Vector3(VIEW_X, CANNON_Y + 4f * i, 0);
                    aimHere.handPathPoints.Add(point.gameObject);
                }
            }
            var bootstrap = root.GetComponent<GameplayContextBootstrap>();
            if (bootstrap == null) {
                return;
            }
            // Elements job 1 (objectives): each element's prefab holds its behaviour (and a grid node where it sits in the grid).
            ObjectiveBalloonEngine balloons = bootstrap.objectiveBalloonEngine;
            // The balloon: one body, heavy enough that its equilibrium force holds it still (15.3 * g = 150), that the
            // elevating force lifts until the grid's bubbles stop it.
            balloons.balloonPrefab = Prefab("balloonPrefab", "{'$type':'UnityEngine.Rigidbody2D','mass':15.3},{'$type':'UnityEngine.CircleCollider2D','radius':0.5}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.ObjectiveBalloonBehaviour','topBalloonRigidBody':'@','passedBubblesSensor':'@/sensor'}",
                "{'name':'sensor','components':[{'$type':'alsanor.spiritbubbles.gameplay.PassedBubblesSensorBehaviour','objectiveBalloon':'@'}]}");
            // The flame prefab is handed over as its Transform.
            balloons.balloonPrefab.GetComponent<ObjectiveBalloonBehaviour>().sideFlameParticlesPrefab = Prefab("flamePrefab", "{'$type':'UnityEngine.ParticleSystem'}").transform;
            bootstrap.objectiveCollectibleEngine.collectiblePrefab = Prefab("collectiblePrefab", GRID_ELEMENT + ",{'$type':'alsanor.spiritbubbles.gameplay.ObjectiveCollectibleBehaviour','circleCollider':'@'}").GetComponent<ObjectiveCollectibleBehaviour>();
            FireObjectiveEngine fire = bootstrap.fireObjectiveEngine;
            // Torches and waypoints: triggers that a passing shot enters.
            fire.flammablePrefab = Prefab("flammablePrefab", TRIGGER + ",{'$type':'alsanor.spiritbubbles.gameplay.FireObjectiveFlammableBehaviour','collider2d':'@'}");
            fire.delimiterPrefab = Prefab("delimiterPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.FireObjectiveDelimiterBehaviour'}");
            MineCartObjectiveEngine mineCart = bootstrap.mineCartObjectiveEngine;
            mineCart.waypointPrefab = Prefab("waypointPrefab", TRIGGER + ",{'$type':'alsanor.spiritbubbles.gameplay.MineCartWaypointBehaviour','collider':'@'}");
            mineCart.mineCartPrefab = Prefab("mineCartPrefab", "{'$type':'alsanor.spiritbubbles.gameplay.MineCartBehaviour'}");
            // Elements job 3 (obstacles): an iron bubble is a grid node the magnets pull.
            bootstrap.ironBubbleEngine.prefab = Prefab("ironPrefab", GRID_ELEMENT + ",{'$type':'alsanor.spiritbubbles.gameplay.IronMagnetInfluencedBehaviour','rigidBody2D':'@'}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.IronBubbleBehaviour','circleCollider':'@','rigidBody2D':'@','ironMagnetInfluencedBehaviour':'@'}").GetComponent<IronBubbleBehaviour>();
            // Elements job 3: a turbine: its own body (hinged to its bubble, pushed while it fires), its flame off until it is
            // unclogged: a trigger ahead of its nozzle (its local right, where the clogging bubble sits), two bubbles long.
            bootstrap.turbineEngine.pool.prefab = Prefab("turbinePrefab", "{'$type':'UnityEngine.Rigidbody2D'},{'$type':'alsanor.spiritbubbles.gameplay.TurbineBehaviour','rigidbody2DHere':'@','turbineFlameTrigger':'@/flame'}",
                "{'name':'flame','active':false,'components':[{'$type':'UnityEngine.BoxCollider2D','isTrigger':true,'offset':{'x':1.5,'y':0},'size':{'x':1.8,'y':0.5}},{'$type':'alsanor.spiritbubbles.gameplay.TurbineFlameTrigger','turbine':'@'}]}").GetComponent<TurbineBehaviour>();
            SpikesEngine spikes = bootstrap.spikesEngine;
            // Elements job 3: round spikes and a round bouncer: solid discs that a shot meets (spikes burst it, a bouncer bounces it).
            spikes.roundSpikesPrefab = Prefab("roundSpikesPrefab", "{'$type':'UnityEngine.CircleCollider2D','radius':0.5},{'$type':'alsanor.spiritbubbles.gameplay.SpikesBehaviour'}", "", Tags.SPIKE);
            bootstrap.bouncersEngine.prefabs.roundBouncerPrefab = Prefab("roundBouncerPrefab", "{'$type':'UnityEngine.CircleCollider2D','radius':0.5},{'$type':'alsanor.spiritbubbles.gameplay.BouncerBehaviour'}",
                "", Tags.BOUNCER, LayerMask.NameToLayer(Layers.BOUNCERS)).GetComponent<BouncerBehaviour>();
            // Elements job 3: a string bouncer: the thin box that the connection scales from its first pin to the second (size 1
            // along its length, starting at the pin), meeting shots as the round bouncer does.
            bootstrap.bouncersEngine.prefabs.stringBouncerConnectionPrefab = Prefab("stringBouncerConnectionPrefab", "{'$type':'UnityEngine.BoxCollider2D','size':{'x':0.2,'y':1},'offset':{'x':0,'y':0.5}}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.StringBouncerConnectionBehaviour','boxCollider':'@'}", "", Tags.BOUNCER, LayerMask.NameToLayer(Layers.BOUNCERS)).GetComponent<StringBouncerConnectionBehaviour>();
            spikes.rectangularSpikesPrefab = Prefab("rectangularSpikesPrefab", "{'$type':'UnityEngine.BoxCollider2D'},{'$type':'alsanor.spiritbubbles.gameplay.SpikesBehaviour'}", "", Tags.SPIKE);
            // Elements job 2 (power-ups): the cauldron along the bottom, under the cannon and above the sensor that removes what
            // falls, catches the falling bubbles and shards that charge the companion.
            CauldronBehaviour cauldron = Blank<CauldronBehaviour>("cauldron", bootstrap.levelScrollEngine);
            // The cauldron sits 2 units below the cannon. Its mouth is a trigger 20 wide and 1
            // tall, so falling items enter it rather than land on it.
            cauldron.transform.position = new Vector3(VIEW_X, CANNON_Y - 2f, 0);
            var trap = cauldron.gameObject.AddComponent<CauldronTrapBehaviour>();
            trap.cauldron = cauldron;
            var mouth = cauldron.gameObject.AddComponent<BoxCollider2D>();
            mouth.isTrigger = true;
            mouth.size = new Vector2(20f, 1f);
            bootstrap.cauldronsEngine.cauldrons = new[] { cauldron };
            // A shard: a small body slowed by the air, falling in the background, touching nothing but the cauldron (a trigger on
            // the default layer).
            int background = LayerMask.NameToLayer(Layers.BACKGROUND_FALLING);
            // Layer 0 is left out, so the background layer still meets the default layer where the
            // cauldron's trigger sits. All other layers, its own included, are ignored.
            for (int layer = 1; layer < 32; layer++) {
                Physics2D.IgnoreLayerCollision(background, layer);
            }
            bootstrap.shardsEngine.shardsPool.prefab = Prefab("shardPrefab", "{'$type':'UnityEngine.Rigidbody2D','drag':2},{'$type':'UnityEngine.CircleCollider2D','radius':0.2,'isTrigger':true}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.ShardBehaviour','rigidbodyHere':'@'}", "", Tags.BUBBLE_SHARD, background).GetComponent<ShardBehaviour>();
            // Each power-up's pool spawns its own kind. Elements job 2: the firecracker and the jumping bomb fly, shots on a body of
            // their own (the fields named here), whose collider meets what they explode at; smaller than a bubble, it does not
            // already touch the bubbles around the one it sits on.
            PowerUpsEngine powerUps = bootstrap.powerUpsEngine;
            // The bomb and the fire bomb get no body fields, so they have no body and no collider
            // and stay on layer 0.
            powerUps.bombPool.prefab = PowerUp("bomb", "BombBehaviour");
            powerUps.fireCrackerPool.prefab = PowerUp("firecracker", "FirecrackerBehaviour", ",'rigidbody':'@','collider':'@'");
            powerUps.jumpingBombPool.prefab = PowerUp("jumpingBomb", "JumpingBombBehaviour", ",'rigidbodyHere':'@','colliderHere':'@'");
            powerUps.fireBombPool.prefab = PowerUp("fireBomb", "FireBombBehaviour");
            // Elements job 3: a rope: its mesh drawn along the points of its physical links.
            bootstrap.ropesEngine.ropePool.prefab = Prefab("ropePrefab", "{'$type':'alsanor.spiritbubbles.gameplay.RopeBehaviour','physicsRopeDescription':'@/links','ropeMeshRenderer':'@/mesh'}",
                "{'name':'links','components':[{'$type':'alsanor.spiritbubbles.gameplay.PhysicsRopeDescription'}]},{'name':'mesh','components':[{'$type':'alsanor.spiritbubbles.gameplay.RopeMeshRenderer','ropeDescription':'@/links'}]}").GetComponent<RopeBehaviour>();
            // Elements job 3: a lifting balloon: a body pulling its bubble up on a joint, drawn with a rope, its trigger (what power-ups and
            // the mine cart enter).
            bootstrap.liftingBalloonEngine.liftingBalloonPool.prefab = Prefab("liftingBalloonPrefab", "{'$type':'UnityEngine.Rigidbody2D'},{'$type':'UnityEngine.CircleCollider2D','radius':0.5}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.LiftingBalloonBehaviour','rigidbody2DHere':'@','collider2d':'@','trigger':'@/trigger','rope':'@/rope'}",
                "{'name':'rope','active':false,'components':[{'$type':'alsanor.spiritbubbles.gameplay.VerletRopeDescription'},{'$type':'VerletRope','verletRopeDescription':'@/rope','ropeMeshRenderer':'@/rope'}"
                + ",{'$type':'alsanor.spiritbubbles.gameplay.RopeMeshRenderer','ropeDescription':'@/rope'}]}"
                + ",{'name':'trigger','tag':'" + Tags.LIFTING_BALLOON + "','components':[{'$type':'UnityEngine.CircleCollider2D','radius':0.6,'isTrigger':true},{'$type':'alsanor.spiritbubbles.gameplay.LiftingBalloonColliderBehaviour','liftingBalloon':'@'}]}").GetComponent<LiftingBalloonBehaviour>();
        }

        /// <summary>A power-up's prefab: its behaviour; where it flies, with the fields naming its own body and collider.</summary>
        static PowerUpBehaviour PowerUp(string name, string type, string bodyFields = null)
        {
            // The radius is 0.4 against a grid element's 0.5.
            const string BODY = "{'$type':'UnityEngine.Rigidbody2D'},{'$type':'UnityEngine.CircleCollider2D','radius':0.4},";
            // bodyFields starts with a comma because it follows the type's closing quote.
            // ",'rigidbody':'@'" gives "...FirecrackerBehaviour','rigidbody':'@'}". A null appends
            // nothing.
            return Prefab(name + "Prefab", (bodyFields == null ? "" : BODY) + "{'$type':'alsanor.spiritbubbles.gameplay." + type + "'" + bodyFields + "}",
                "", "Untagged", bodyFields == null ? 0 : LayerMask.NameToLayer(Layers.PROJECTILES)).GetComponent<PowerUpBehaviour>();
        }

        /// <summary>A prefab (an asset, filled as a prefab file would be) holding these components ("@" its own name), and children.</summary>
        static GameObject Prefab(string name, string components, string children = "", string tag = "Untagged", int layer = 0)
        {
            // Every "@" becomes the name: "@/sensor" in balloonPrefab becomes
            // "balloonPrefab/sensor". Every "'" becomes '"'. Names, tags and values must therefore
            // contain neither character.
            return EngineLoop.BuildGameObject(("{'name':'@','tag':'" + tag + "','layer':" + layer + ",'components':[" + components + "],'children':[" + children + "]}").Replace("@", name).Replace('\'', '"'));
        }
    }
}
