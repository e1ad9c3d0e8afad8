/*
 * Routes bubble collision signals from the bubbles engine into gameplay commands, subscribing
 * after construction and unsubscribing on deconstruction. Grid-changing work sits between the
 * begin and end state-change commands, and the end command runs on every path, including when
 * nothing snapped. Pre-collisions try to snap and then resolve explosions. Full collisions attach
 * falling bubbles, resolve explosions and otherwise count a hit. Balloon and obstacle hits take
 * their own paths.
 */
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class CollisionController : BaseCommandController
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public IBubblesEngine _bubblesEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _bubblesEngine.BubbleBubblePreCollidesSignal.AddListener(HandleBubbleBubblePreCollision);
            _bubblesEngine.BubbleBubbleCollidesSignal.AddListener( HandleBubbleBubbleCollision );
            _bubblesEngine.BubbleLiftingBalloonCollisionSignal.AddListener( HandleBubbleLiftingBalloonCollision );
            _bubblesEngine.BubbleObstacleCollidesSignal.AddListener(HandleBubbleObstacleCollision);
        }

        protected override void OnDeconstruct()
        {
            _bubblesEngine.BubbleBubblePreCollidesSignal.RemoveListener(HandleBubbleBubblePreCollision);
            _bubblesEngine.BubbleBubbleCollidesSignal.RemoveListener( HandleBubbleBubbleCollision );
            _bubblesEngine.BubbleLiftingBalloonCollisionSignal.RemoveListener( HandleBubbleLiftingBalloonCollision );
            _bubblesEngine.BubbleObstacleCollidesSignal.RemoveListener(HandleBubbleObstacleCollision);
        }

        private void HandleBubbleBubblePreCollision(BubbleData bubble1, BubbleData bubble2)
        {
            // Shot states are read before any command runs, so the later branches use the states
            // at the moment of contact even if snapping changes them.
            var bubbleIsShot1 = bubble1.state == BubbleState.Shot;
            var bubbleIsShot2 = bubble2.state == BubbleState.Shot;
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            // Explosion and jumping bomb handling follow only when the snap command reports
            // success.
            bool result = _gameplayNoAllocCommands.SnapAfterPreCollisionCommand.Execute(bubble1, bubble2);
            if (result)
            {
                _gameplayNoAllocCommands.ResolveGridExplosionCommand.Execute(bubble1, bubble2, true);
                if (bubbleIsShot1)
                {
                    // The shot bubble is always passed first.
                    _gameplayNoAllocCommands.ResolveJumpingBombOnCollisionCommand.Execute(bubble1, bubble2);
                }
                else if (bubbleIsShot2)
                {
                    _gameplayNoAllocCommands.ResolveJumpingBombOnCollisionCommand.Execute(bubble2, bubble1);
                }
            }

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void HandleBubbleBubbleCollision( BubbleData bubble1, BubbleData bubble2 )
        {
            bool bubbleIsShot1 = ( bubble1.state == BubbleState.Shot );
            bool bubbleIsShot2 = ( bubble2.state == BubbleState.Shot );
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            _gameplayNoAllocCommands.AttachBubbleToGridIfFallingCommand.Execute(bubble1, bubble2);
            // A true result skips hit counting; the third argument says whether either bubble was
            // shot.
            var shouldSkipHitCounter = _gameplayNoAllocCommands.ResolveGridExplosionCommand.Execute(bubble1, bubble2, bubbleIsShot1 || bubbleIsShot2);
            if (!shouldSkipHitCounter)
            {
                // Counters and health are reduced on bubble1 whether or not it is the shot one;
                // the jumping bomb and bounce sound follow only when bubble1 is shot.
                _gameplayNoAllocCommands.ReduceShotBubbleCollisionsCounterCommand.Execute(bubble1);
                _gameplayNoAllocCommands.ReduceShotBubbleHealthCommand.Execute(bubble1, false);
                if (bubbleIsShot1)
                {
                    _gameplayNoAllocCommands.ResolveJumpingBombOnCollisionCommand.Execute(bubble1, bubble2);
                    // Two arguments are drawn at random from 0.5 to 1, so repeated bounces vary.
                    var soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.BUBBLE_BOUNCE_WALL, UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f), 1);
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);
                }
            }

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void HandleBubbleLiftingBalloonCollision( BubbleData bubble, LiftingBalloonData liftingBalloon )
        {
            // Only falling or useless bubbles destroy a lifting balloon; bubbles in other states
            // leave it.
            if ( bubble.state == BubbleState.Falling || bubble.state == BubbleState.Useless )
            {
                _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute( liftingBalloon );
            }
        }

        private void HandleBubbleObstacleCollision( BubbleData bubble, ShotBubbleObstacleType type)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            _gameplayNoAllocCommands.ReduceShotBubbleCollisionsCounterCommand.Execute(bubble);
            _gameplayNoAllocCommands.ReduceShotBubbleHealthCommand.Execute(bubble, true);
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();

            // Checked after the end command, so the sound plays only when the bubble is Useless
            // after this hit.
            if (bubble.state == BubbleState.Useless)
            {
                var soundData = new PlaySoundCommand.Data().ConfigureAsSFX(GetBubbleObstacleSound(type), UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f), 1);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);
            }
        }

        /// <summary>
        /// Metal obstacles get the metal hit sound; every other type falls back to the wall bounce
        /// sound.
        /// </summary>
        private string GetBubbleObstacleSound(ShotBubbleObstacleType type)
        {
            switch (type)
            {
                case ShotBubbleObstacleType.Metal:
                    return Sounds.Gameplay.METAL_BUBBLE_HIT;
                default:
                    return Sounds.Gameplay.BUBBLE_BOUNCE_WALL;
            }
        }
    }
}
