/*
 * Drives the bubble cannon on top of IBaseEngine: it loads and swaps the current and next
 * CannonBubbleData and recolors or removes a bubble. It answers with RequestShootBubble carrying a
 * ShootBubbleVO, or with the payload-free RequestSwapBubbles.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using Alsanor.Signals;
    using UnityEngine;
    using foundation;

    public interface ICannonEngine : IBaseEngine
    {
        Signal<CannonEngine.ShootBubbleVO> RequestShootBubble { get; }
        Signal RequestSwapBubbles { get; }

        void Load(CannonBubbleData currentBubble, CannonBubbleData nextBubble);
        void RemoveCurrentBubble(CannonBubbleData bubble);
        void Swap(CannonBubbleData currentBubble, CannonBubbleData nextBubble);
        void ChangeBubbleColor(CannonBubbleData bubble);
        void UpdateLock(bool isLocked);
        /// <summary>
        /// The parameters match IGameplayInputEngine.DragSignal, and HandleTapInput and
        /// HandleUpdate match TapSignal and IUpdateEngine.UpdateSignal, so each can be subscribed
        /// directly.
        /// </summary>
        void HandleDragInput(Vector2 position, GameplayInputEngine.DragInputState state);
        void HandleTapInput(Vector2 position);
        void HandleUpdate(float dt);
        void ShootFireworkBubble(float angle);
        void SetShotsLeftDisplay(int amount);
        void PlayCharacterAnimation(CannonCharacterAnimation animation);
        void Hide();
        void Show();

        BubblesSwapArea.Data GetSwapAreaData();
    }
}
