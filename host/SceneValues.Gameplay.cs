// The Gameplay scene's values that only its scene file and prefabs would hold: the play field (camera, walls, sensors,
// cannon anchors) and the bubble and hinge prefabs' parts, in world units of the game's HexGrid (cells 1 wide).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.gameplay;

namespace SpiritBubbles.Host
{
    static partial class SceneValues
    {
        // The view: a portrait camera 20 high (11.25 wide on the 9:16 screen) over the grid's 11 columns; the cannon below.
        const float VIEW_X = 5.5f, VIEW_Y = 6.5f, VIEW_HALF_HEIGHT = 10f, CANNON_Y = -1.5f;
        const float BUBBLE_RADIUS = 0.5f, PRE_COLLISION_RADIUS = 0.75f;

        static partial void Gameplay(Scene scene, GameObject root)
        {
            foreach (GameplayBottomView bottom in root.GetComponentsInChildren<GameplayBottomView>(true)) {
                // Job 6: the boost buttons, one per boost.
                bottom.removeHingeButton.boostType = BoostType.RemoveHinge;
                bottom.fireballButton.boostType = BoostType.Fireball;
                bottom.bombRushButton.boostType = BoostType.BombRush;
            }
            foreach (ExtraShotsPanel panel in root.GetComponentsInChildren<ExtraShotsPanel>(true)) {
                // Job 4: the extra-shots offer's four packages (PrepareExtraShotsPanelConfigCommand), four bubbles each.
                panel.packageButtons = new ExtraShotsPackageButton[4];
                for (int i = 0; i < panel.packageButtons.Length; i++) {
                    panel.packageButtons[i] = Blank<ExtraShotsPackageButton>("package" + (i + 1), panel);
                    panel.packageButtons[i].bubbleSprites = new UnityEngine.UI.Image[4];
                    for (int j = 0; j < 4; j++) {
                        panel.packageButtons[i].bubbleSprites[j] = Blank<UnityEngine.UI.Image>("bubble" + (j + 1), panel.packageButtons[i]);
                    }
                }
            }
            var bootstrap = root.GetComponent<GameplayContextBootstrap>();
            if (bootstrap == null) {
                return;
            }
            // Project settings (the layer collision matrix): falling bubbles pass through the grid, shots (also the invulnerable
            // ones) and each other, and the screen's top (fireworks: the win's remaining shots, dropped upwards, explode in the air
            // as their time runs out); an invulnerable shot (the jumping bomb in its jump) passes the grid.
            foreach (string layer in new[] { Layers.GRID, Layers.PROJECTILES, Layers.INVULNERABLE_PROJECTILES, Layers.BUBBLES_FALLING, Layers.SCREEN_TOP }) {
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(Layers.BUBBLES_FALLING), LayerMask.NameToLayer(layer));
            }
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(Layers.INVULNERABLE_PROJECTILES), LayerMask.NameToLayer(Layers.GRID));
            // Job 2: the cannon turns a touch into an angle through this camera; it scrolls with the level.
            Transform scroll = bootstrap.levelScrollEngine.transform;
            Camera camera = bootstrap.gameplayCameraEngine.cameraHere;
            camera.tag = Tags.MAIN_CAMERA;
            camera.orthographicSize = VIEW_HALF_HEIGHT;
            Place(camera, scroll, VIEW_X, VIEW_Y);
            camera.transform.position += Vector3.back * 10;
            foreach (Camera blank in new[] { bootstrap.cannonEngine.gameCamera, bootstrap.fireballCannonEngine.gameCamera, bootstrap.levelBackgroundEngine.gameplayCamera, bootstrap.ScrollingOverlayEffectsEngine.gameplayCamera }) {
                Object.DestroyImmediate(blank.gameObject);
            }
            bootstrap.cannonEngine.gameCamera = bootstrap.fireballCannonEngine.gameCamera = camera;
            bootstrap.levelBackgroundEngine.gameplayCamera = bootstrap.ScrollingOverlayEffectsEngine.gameplayCamera = camera;
            bootstrap.cameraShakeEngine.cameraTransform = camera.transform;
            // Job 2: the cannon's anchors (loaded bubble, queued bubble to its left) and the swap area around both.
            CannonEngine cannon = bootstrap.cannonEngine;
            Place(cannon, scroll, VIEW_X, CANNON_Y);
            Place(cannon.queuedBubbleAnchor, cannon.transform, VIEW_X - 1.5f, CANNON_Y - 1f);
            cannon.bubblesSwapArea.queuedBubbleSwapAreaCenter = cannon.queuedBubbleAnchor;
            cannon.bubblesSwapArea.loadedBubbleSwapAreaCenter = cannon.loadedBubbleAnchor;
            cannon.bubblesSwapArea.queuedBubbleSwapAreaRadius = cannon.bubblesSwapArea.loadedBubbleSwapAreaRadius = 0.6f;
            FireballCannonEngine fireballCannon = bootstrap.fireballCannonEngine;
            Place(fireballCannon, scroll, VIEW_X, CANNON_Y);
            foreach (AimingLineBehaviour line in new[] { cannon.aimingLine, fireballCannon.aimingLine }) {
                // Job 2: the aiming line's dots.
                line.dotPrefab.AddComponent<AimingLineDotBehaviour>().sprite = line.dotPrefab.AddComponent<SpriteRenderer>();
            }
            // Job 2: the play field closed by walls (left, right, above the screen, below the cannon): a shot that meets no
            // bubble of its colour bounces until its health is spent (ReduceShotBubbleHealthCommand), so every shot ends.
            Wall("leftWall", scroll, -0.5f, VIEW_Y, 1f, 60f);
            Wall("rightWall", scroll, 11.5f, VIEW_Y, 1f, 60f);
            Wall("ceiling", scroll, VIEW_X, VIEW_Y + VIEW_HALF_HEIGHT + 1f, 13f, 1f).gameObject.layer = LayerMask.NameToLayer(Layers.SCREEN_TOP);
            Wall("floor", scroll, VIEW_X, CANNON_Y - 3f, 13f, 1f);
            // Job 2: the screen's top (bubbles below it are "completely on screen": the cannon deals their colours) and the
            // sensors: on screen (sets isOnScreen: nothing explodes without it), the level's bottom (grid bubbles reaching it
            // fall through), the scroll's band (the level scrolls while no bubble stays in it), the moving-elements area.
            Place(bootstrap.levelScrollEngine.screenTop, scroll, VIEW_X, VIEW_Y + VIEW_HALF_HEIGHT);
            Place(bootstrap.levelScrollEngine.cullingTop, scroll, VIEW_X, VIEW_Y + VIEW_HALF_HEIGHT + 2f);
            ColliderEventsReporter onScreen = bootstrap.gridNodeOnScreenSensorEngine.colliderEventsReporter;
            onScreen.isReportingTriggerEnter = true;
            Sensor(onScreen, scroll, VIEW_Y, VIEW_HALF_HEIGHT * 2);
            Sensor(bootstrap.levelBottomSensorEngine, scroll, CANNON_Y - 4f, 2f);
            // (on a layer of its own that what already falls passes: only what is still a grid node reaches it)
            bootstrap.levelBottomSensorEngine.gameObject.layer = LayerMask.NameToLayer(Layers.IGNORE_RAYCAST);
            foreach (string layer in new[] { Layers.BUBBLES_FALLING, Layers.BACKGROUND_FALLING }) {
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(Layers.IGNORE_RAYCAST), LayerMask.NameToLayer(layer));
            }
            bootstrap.levelScrollEngine.bottomSensor.isReportingTriggerStay = true;
            Sensor(bootstrap.levelScrollEngine.bottomSensor, scroll, 4f, 8f);
            Place(bootstrap.movingElementsSensorEngine, scroll, VIEW_X, VIEW_Y);
            bootstrap.movingElementsSensorEngine.transform.localScale = new Vector3(12f, VIEW_HALF_HEIGHT * 2, 1);
            // Job 2: the gameplay input reads the drag threshold of the current event system.
            Blank<UnityEngine.EventSystems.EventSystem>("eventSystem", bootstrap);
            // Job 1: the bubble prefab (the pool's, also the one the cannon measures its aiming line with).
            BubbleBehaviour bubble = bootstrap.bubblesEngine.bubblesPool.prefab;
            Bubble(bubble);
            cannon.bubblePrefabForGettingRadius = fireballCannon.bubblePrefabForGettingRadius = bubble;
            // Job 6: the fireball: a body that bounces off the walls, passes the grid and touches its nodes with a trigger.
            Fireball(bootstrap.fireballProjectileEngine.fireballBehaviour);
            // Job 2: the effects a pop, a drop and a freed hinge play (pools of the effects' base class).
            OverlayEffectsEngine effects = bootstrap.overlayEffectsEngine;
            effects.bubbleFlashPool.prefab = Prefab<BubbleFlashEffectBehaviour>(effects.bubbleFlashPool.prefab);
            effects.bubbleExplosionPool.prefab = Prefab<BubbleExplosionEffectBehaviour>(effects.bubbleExplosionPool.prefab);
            effects.droppingHingePool.prefab = Prefab<DroppingHingeEffectBehaviour>(effects.droppingHingePool.prefab);
            effects.powerUpSpawnPool.prefab = Prefab<SpawnPowerUpEffectBehaviour>(effects.powerUpSpawnPool.prefab);
            effects.ironBubbleExplosionPool.prefab = Prefab<IronBubbleExplosionEffectBehaviour>(effects.ironBubbleExplosionPool.prefab);
            effects.throwHingePool.prefab = Prefab<ThrowHingeEffectBehaviour>(effects.throwHingePool.prefab);
            // Job 1: the hinges hold their bubble with a joint on a body of their own.
            HingesEngine hinges = bootstrap.hingesEngine;
            foreach (HingesPool pool in new[] { hinges.hingesPool, hinges.goldenHingesPool }) {
                Hinge(pool);
            }
        }

        static void Place(Component c, Transform parent, float x, float y)
        {
            c.transform.SetParent(parent, false);
            c.transform.position = new Vector3(x, y, c.transform.position.z);
        }

        static BoxCollider2D Wall(string name, Component parent, float x, float y, float width, float height)
        {
            var wall = Blank<BoxCollider2D>(name, parent);
            wall.size = new Vector2(width, height);
            wall.tag = Tags.WALL;
            wall.transform.position = new Vector3(x, y, 0);
            return wall;
        }

        static void Sensor(Component sensor, Transform parent, float y, float height)
        {
            Place(sensor, parent, VIEW_X, y);
            var box = sensor.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(12f, height);
        }

        /// <summary>A bubble: body, node, speed keeper on its own object (tag Bubble), the larger pre-collision trigger on a child.</summary>
        static void Bubble(BubbleBehaviour bubble)
        {
            GameObject go = bubble.gameObject;
            foreach (Component part in new Component[] { bubble.rigidbody2DHere, bubble.collisionCollider, bubble.maintainSpeedBehavior, bubble.gridNodeBehaviour, bubble.preCollisionEventsReporter, bubble.bubblesEngine }) {
                if (part != null && part.gameObject != go) {
                    Object.DestroyImmediate(part.gameObject);
                }
            }
            bubble.bubblesEngine = null;
            go.tag = Tags.BUBBLE;
            bubble.rigidbody2DHere = go.AddComponent<Rigidbody2D>();
            bubble.collisionCollider = go.AddComponent<CircleCollider2D>();
            bubble.collisionCollider.radius = BUBBLE_RADIUS;
            bubble.gridNodeBehaviour = go.AddComponent<GridNodeBehaviour>();
            bubble.gridNodeBehaviour.rigidbody2DHere = bubble.rigidbody2DHere;
            bubble.maintainSpeedBehavior = go.AddComponent<MaintainSpeedBehaviour>();
            bubble.maintainSpeedBehavior.rigidBody = bubble.rigidbody2DHere;
            bubble.preCollisionEventsReporter = Blank<ColliderEventsReporter>("preCollision", bubble);
            bubble.preCollisionEventsReporter.isReportingTriggerEnter = true;
            bubble.preCollisionEventsReporter.tag = Tags.BUBBLE_PRE_COLLISION_TRIGGER;
            var trigger = bubble.preCollisionEventsReporter.gameObject.AddComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            trigger.radius = PRE_COLLISION_RADIUS;
        }

        static void Fireball(FireballBehaviour fireball)
        {
            GameObject go = fireball.gameObject;
            foreach (Component part in new Component[] { fireball.rigidBody2D, fireball.maintainSpeedBehaviour, fireball.colliderEventsReporter }) {
                Object.DestroyImmediate(part.gameObject);
            }
            fireball.rigidBody2D = go.AddComponent<Rigidbody2D>();
            fireball.rigidBody2D.gravityScale = 0;
            go.AddComponent<CircleCollider2D>().radius = BUBBLE_RADIUS;
            fireball.maintainSpeedBehaviour = go.AddComponent<MaintainSpeedBehaviour>();
            fireball.maintainSpeedBehaviour.rigidBody = fireball.rigidBody2D;
            fireball.colliderEventsReporter = Blank<ColliderEventsReporter>("fireTrigger", fireball);
            fireball.colliderEventsReporter.isReportingTriggerEnter = true;
            var trigger = fireball.colliderEventsReporter.gameObject.AddComponent<CircleCollider2D>();
            trigger.isTrigger = true;
            trigger.radius = BUBBLE_RADIUS;
            go.SetActive(false);
        }

        static void Hinge(HingesPool pool)
        {
            if (!(pool.prefab is HingeBehaviour)) {
                pool.prefab = Prefab<HingeBehaviour>(pool.prefab);
            }
            pool.prefab.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }

        /// <summary>A prefab of the subclass a pool of a base class spawns (a filled asset, not in the scene).</summary>
        static T Prefab<T>(Component blank) where T : Component
        {
            return Blank<T>("prefab", blank);
        }
    }
}
