/*
 * Builds a DOTween sequence that flips a SpriteRenderer through a collection's sprites at a fixed
 * interval per frame. The caller owns the returned tween and can play, loop or kill it.
 */
using DG.Tweening;
using UnityEngine;
using alsanor.spiritbubbles;

public static class SpriteCollectionExtensions
{
    /// <summary>
    /// Binds one renderer and one sprite into an object, so each callback sets its own frame.
    /// </summary>
    private class SetFrameOperation
    {
        private readonly SpriteRenderer _renderer;
        private readonly Sprite _sprite;

        public SetFrameOperation(SpriteRenderer renderer, Sprite sprite)
        {
            _renderer = renderer;
            _sprite = sprite;
        }

        public void Execute()
        {
            _renderer.sprite = _sprite;
        }
    }

    public static Tween DOFrameAnimation(this SpriteCollection spriteCollection, SpriteRenderer renderer, float framesTime = 1f / 60)
    {
        var sequence = DOTween.Sequence();
        for (var i = 0; i < spriteCollection.sprites.Count; i++)
        {
            // Frame i fires at i * framesTime. With the default 1/60 and three sprites, the
            // callbacks fire at 0, about 0.0167 and about 0.0333 seconds.
            sequence.InsertCallback(i * framesTime, new SetFrameOperation(renderer, spriteCollection.sprites[i]).Execute);
        }

        // make sure the last frame stays
        sequence.AppendInterval(framesTime);

        return sequence;
    }
}
