/*
 * Runs a button panel that slides into view, plays a short punch animation when shown, and on
 * activation plays a longer shake-and-light-rays animation while steam bursts at random. Show and
 * Hide move the container between local Y 0 and -10 over 0.3 seconds. PlayActivationAnimation
 * starts the steam and activation coroutines together and returns only the activation one, so
 * callers can yield until it ends. Awake must run before Show, since it builds the reusable show
 * sequence and binds the input button to the request signal. Each frame, Update sets the alpha of
 * the light sprites from the current rotation of the rays.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class BombRushButtonEngine : BaseEngine, IBombRushButtonEngine
    {
        public Transform container;

        public Transform buttonBox;
        public Transform button;
        public Transform box;
        public Transform ring;

        public Transform leftLight;
        public Transform rightLight;
        public Transform leftRays;
        public Transform rightRays;
        public SpriteRenderer leftLightOn;
        public SpriteRenderer rightLightOn;

        public Transform steamContainer;
        public ParticleSystem steamParticleSystem;
        public ParticleSystem fogParticleSystem;

        public CannonCharacter cannonCharacter;
        public CompanionCharacter companionCharacter;

        public BombRushButtonArrowsBehaviour arrowsBehaviour;
        public Button inputButton;

        /// <summary>
        /// The signal is created here rather than in Awake because Awake calls BindToButton on it
        /// and would hit a null otherwise.
        /// </summary>
        public BombRushButtonEngine()
        {
            RequestActivationSignal = new ButtonSignal();
        }

        /// <summary>
        /// Built once in Awake with auto-kill off, so the same sequence can be restarted on every
        /// Show without being rebuilt.
        /// </summary>
        private Sequence _showSequence;

        /// <summary>
        /// Only the alpha of these colours changes, in Update. The RGB channels stay white.
        /// </summary>
        private Color _leftLightColor = Color.white, _rightLightColor = Color.white;

        public void Show()
        {
            arrowsBehaviour.StartAnimation();
            // Completing first moves any show animation still playing to its end state, then
            // Restart replays it from the beginning.
            _showSequence.Complete();
            _showSequence.Restart();
            // Kills any slide still in progress so that a quick Show after Hide, or Hide after
            // Show, does not leave two tweens fighting over the container.
            container.DOKill();
            container.DOLocalMoveY(0.0f, 0.3f);
        }

        public void Hide()
        {
            arrowsBehaviour.StopAnimation();
            container.DOKill();
            container.DOLocalMoveY(-10, 0.3f);
        }

        public Coroutine PlayActivationAnimation()
        {
            arrowsBehaviour.StopAnimation();
            StartCoroutine(SteamAnimationRoutine());
            // The steam routine lasts about 2 seconds and the activation sequence 3 seconds, so
            // returning the longer coroutine covers both.
            return StartCoroutine(ActivationAnimationRoutine());
        }

        public ButtonSignal RequestActivationSignal { get; private set; }

        private void Awake()
        {
            // A zero-duration tween starts the panel off-screen at the same Y that Hide uses.
            container.DOLocalMoveY(-10f, 0f);
            leftRays.gameObject.SetActive(false);
            rightRays.gameObject.SetActive(false);
            CreateShowAnimation();
            RequestActivationSignal.BindToButton(inputButton);
        }

        private void CreateShowAnimation()
        {
            // All five punches start at 0.2 seconds. SetUpdate(true) runs the sequence on unscaled
            // time, so it still plays when Time.timeScale is 0.
            _showSequence = DOTween.Sequence()
                .Insert(0.2f, box.DOPunchRotation(new Vector3(0, 0, 3), 0.3f))
                .Insert(0.2f, button.DOPunchPosition(new Vector3(0, 0.1f, 0), 0.3f))
                .Insert(0.2f, ring.DOPunchPosition(new Vector3(0, -0.1f), 0.3f))
                .Insert(0.2f, leftLight.DOPunchRotation(new Vector3(0, 0, 20), 0.5f))
                .Insert(0.2f, rightLight.DOPunchRotation(new Vector3(0, 0, 10), 0.4f))
                .SetAutoKill(false)
                .SetUpdate(true)
                .Pause();
        }

        private IEnumerator ActivationAnimationRoutine()
        {
            cannonCharacter.IsDucking = true;
            companionCharacter.IsDucking = true;

            leftRays.gameObject.SetActive(true);
            rightRays.gameObject.SetActive(true);

            // The sequence runs for 3 seconds: the rays turn 1000 degrees about X linearly over
            // the whole span, the button drops 0.3 relative to its current spot, and the container
            // sinks to Y -5 between 2 and 3 seconds. The characters duck for exactly this span.
            yield return DOTween.Sequence()
                .Insert(0, button.DOLocalMoveY(-0.3f, 0.5f).SetRelative())
                .Insert(0, leftRays.DOLocalRotate(new Vector3(1000, 0, 0), 3f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear))
                .Insert(0, rightRays.DOLocalRotate(new Vector3(1000, 0, 0), 3f, RotateMode.FastBeyond360)
                    .SetEase(Ease.Linear))
                .Insert(0.2f, buttonBox.DOShakeRotation(2f, new Vector3(0, 0, 5), 10, 90))
                .Insert(0.3f, leftLight.DOPunchPosition(new Vector3(-0.5f, 0), 1.5f, 5))
                .Insert(0.3f, rightLight.DOPunchPosition(new Vector3(0.5f, 0), 1.5f, 5))
                .Insert(0.4f, leftLight.DOPunchRotation(new Vector3(0, 0, 15), 1.5f))
                .Insert(0.4f, rightLight.DOPunchRotation(new Vector3(0, 0, 15), 1.5f))
                .Insert(2f, container.DOLocalMoveY(-5, 1).SetEase(Ease.InSine))
                .SetUpdate(true).WaitForCompletion();

            // Hiding the rays makes Update drive both light alphas back to 0.
            leftRays.gameObject.SetActive(false);
            rightRays.gameObject.SetActive(false);

            cannonCharacter.IsDucking = false;
            companionCharacter.IsDucking = false;
        }

        private IEnumerator SteamAnimationRoutine()
        {
            fogParticleSystem.Play();

            // The loop alternates bursts of 0.1–0.2 seconds with gaps of 0–0.2 seconds until 2
            // seconds are used up. Each wait is capped at the time left, so the total does not
            // pass 2 seconds. These waits use scaled time, unlike the tweens above.
            var durationLeft = 2f;
            while (durationLeft > 0)
            {
                steamContainer.rotation = Quaternion.Euler(0, 0, Random.Range(-120f, 120f));
                steamContainer.localScale = Vector3.one * Random.Range(1.5f, 0.5f);
                var burstTime = Mathf.Min(durationLeft, Random.Range(0.1f, 0.2f));
                steamParticleSystem.Play(true);
                yield return new WaitForSeconds(burstTime);
                steamParticleSystem.Stop(true);
                durationLeft -= burstTime;
                // A gap can be 0. That happens when the time is used up, and WaitForSeconds(0)
                // then still waits one frame.
                var idleTime = Mathf.Min(durationLeft, Random.Range(0.00f, 0.2f));
                yield return new WaitForSeconds(idleTime);
                durationLeft -= idleTime;
            }

            fogParticleSystem.Stop();
        }

        private void Update()
        {
            // Alpha is 1 - |90 - (x mod 180)| / 90. It peaks at 1 when the rays' X angle is 90 and
            // falls to 0 at 0 or 180. For example, x = 45 gives 1 - 45/90 = 0.5, so the light
            // pulses twice per turn of the rays.
            _leftLightColor.a = !leftRays.gameObject.activeSelf
                ? 0
                : 1 - Mathf.Abs((90 - (leftRays.transform.rotation.eulerAngles.x % 180))) / 90;
            _rightLightColor.a = !rightRays.gameObject.activeSelf
                ? 0
                : 1 - Mathf.Abs((90 - (rightRays.transform.rotation.eulerAngles.x % 180))) / 90;
            leftLightOn.color = _leftLightColor;
            rightLightOn.color = _rightLightColor;
        }
    }
}
