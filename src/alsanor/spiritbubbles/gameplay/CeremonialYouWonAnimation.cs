/*
 * Hidden on Awake; Play attaches it to the gameplay camera, fades the rays in and spins them
 * endlessly.
 */
using UnityEngine;
using DG.Tweening;

namespace alsanor.spiritbubbles.gameplay
{
    public class CeremonialYouWonAnimation : MonoBehaviour
    {
        public SpriteRenderer raysSprite;

        public void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Play()
        {
            var gameplayCameraEngine = FindObjectOfType<GameplayCameraEngine>();
            var camera = gameplayCameraEngine.GetCamera();
            // Parenting to the camera keeps the effect in view wherever the camera moves, with
            // local z 1 placing it just ahead.
            transform.parent = camera.transform;
            transform.localPosition = new Vector3 (0, 0, 1);
            gameObject.SetActive(true);

            raysSprite.color = new Color (0, 0, 0, 0);
            raysSprite.DOColor(Color.white, 0.3f);
            Sequence sequence = DOTween.Sequence ();
            sequence.Append ( raysSprite.transform.DORotate(new Vector3 (0, 0, 360), 4, RotateMode.FastBeyond360).SetEase ( Ease.Linear ) );
            // A loop count of -1 repeats the 4-second full turn forever.
            sequence.SetLoops (-1);
            sequence.Play();
        }
    }
}
