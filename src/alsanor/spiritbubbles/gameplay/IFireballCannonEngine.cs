/*
 * Shows, hides and fires the fireball cannon; its drag, tap and update handlers share
 * ICannonEngine's signatures, and shot requests go out through RequestShootFireball with a
 * ShootFireballVO.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;
    using Alsanor.Signals;

    public interface IFireballCannonEngine : IBaseEngine
    {
        void Show();
        void Shoot();
        void Hide();
        void HandleDragInput(Vector2 position, GameplayInputEngine.DragInputState state);
        void HandleTapInput(Vector2 position);
        void HandleUpdate(float dt);
        Signal<FireballCannonEngine.ShootFireballVO> RequestShootFireball { get; }
    }
}
