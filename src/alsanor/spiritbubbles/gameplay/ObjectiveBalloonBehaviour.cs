/*
 * Drives a physics balloon by applying an upward force to its top rigidbody on every physics step.
 * The force ramps between equilibriumForce and elevatingForce in forceChangeValue steps. While
 * grid objects stay in the obstacle sensor, a delay is rearmed and the balloon decelerates with
 * its top flame off; once the delay runs out, it accelerates with flame and sound. Below a locked
 * minimum height the force grows with no cap. The balloon reports each new maximum height and can
 * play side flames for one second.
 */
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay 
{
  public class ObjectiveBalloonBehaviour : DataBehaviour<ObjectiveBalloonData>
  {
    /// <summary>
    /// Dispatched by PassedBubblesSensorBehaviour and listened to by ObjectiveBalloonEngine, which
    /// relays it with the balloon's data.
    /// </summary>
    public Signal<BubbleData, ObjectiveBalloonData> bubbleEntersBottomSensorSignal = new Signal<BubbleData, ObjectiveBalloonData>();
    public Signal<IronBubbleData, ObjectiveBalloonData> ironBubbleEnterBottomSensorSignal = new Signal<IronBubbleData, ObjectiveBalloonData>();
    public Signal<ObjectiveBalloonBehaviour, float> balloonReachedNewHeightSignal = new Signal<ObjectiveBalloonBehaviour, float>();
    
    public ColliderEventsReporter obstaclesSensorReporter;
    public ColliderStayEventsReporter obstaclesSensorStayReporter;
    
    public Rigidbody2D topBalloonRigidBody;
    public Transform forceApplicationPoint;
    public PassedBubblesSensorBehaviour passedBubblesSensor;
    public ParticleSystem topFlameParticleSystem;
    public Transform leftFlameAnchor, rightFlameAnchor;
    public Transform sideFlameParticlesPrefab;

    public float stopGravity = -0.2f;
    public float moveGravity = -1.0f;
    public float equilibriumForce = 150.0f;
    public float elevatingForce = 300.0f;
    public float forceChangeValue = 10;
    public float breakingFreeForceChangeFactor = 10;
    public float startElevatingDelay = 0.5f;

    /// <summary>
    /// float.MinValue means there is no floor until KeepCurrentHeightAtAnyCost sets one, so the
    /// uncapped force branch cannot run before that.
    /// </summary>
    private float _minimumHeight = float.MinValue;

    /// <summary>
    /// Time left before the balloon may accelerate. Each sensor stay frame resets it to
    /// startElevatingDelay.
    /// </summary>
    private float _waitForMove;
    private float _currentForce;
    private float _highestHeight;

    private ParticleSystem _leftFlameParticleSystem, _rightFlameParticleSystem;
    private bool _areSideFlamesPlaying;

    public void PlaySideFlameEffect()
    {
      // Requests made while the one-second coroutine runs are ignored, so the flames are not
      // restarted or doubled.
      if (!_areSideFlamesPlaying)
      {
        StartCoroutine(PlaySideFlameForOneSecond());
      }
    }

    public void KeepCurrentHeightAtAnyCost()
    {
      // Uses the current y as a floor. From here on, whenever the balloon sinks below it,
      // DetermineAcceleration raises the force on every step until the balloon is back above it.
      _minimumHeight = transform.position.y;
    }

    private void Awake()
    {
      // Two instances are made from one prefab, one for each side anchor, and each is given a zero
      // local position and rotation under its anchor.
      _leftFlameParticleSystem = Instantiate(sideFlameParticlesPrefab).GetComponent<ParticleSystem>();
      _rightFlameParticleSystem = Instantiate(sideFlameParticlesPrefab).GetComponent<ParticleSystem>();
      
      _leftFlameParticleSystem.transform.SetParent(leftFlameAnchor.transform);
      _leftFlameParticleSystem.transform.localPosition = Vector3.zero;
      _leftFlameParticleSystem.transform.localRotation = Quaternion.identity;
      
      _rightFlameParticleSystem.transform.SetParent(rightFlameAnchor.transform);
      _rightFlameParticleSystem.transform.localPosition = Vector3.zero;
      _rightFlameParticleSystem.transform.localRotation = Quaternion.identity;

      obstaclesSensorStayReporter.triggerStaySignal.AddListener(HandleSensorTriggerStay);
      
      // The balloon starts at the equilibrium force, not the elevating force.
      _currentForce = equilibriumForce;
    }

    private void Start()
    {
      // This is read in Start rather than Awake because Awake runs inside Instantiate, before
      // ObjectiveBalloonEngine.Setup sets the local position. Only heights above the placed start
      // are reported.
      _highestHeight = transform.position.y;
    }

    private void OnDestroy()
    {
      obstaclesSensorStayReporter.triggerStaySignal.RemoveListener(HandleSensorTriggerStay);
    }

    private void HandleSensorTriggerStay(Collider2D obj)
    {
      // Only objects with a grid-connectable tag on the grid layer hold the balloon. Any contact
      // lasting several frames keeps rearming the delay until startElevatingDelay after the last
      // contact.
      if (TagsHelper.IsConnectableToGrid(obj.gameObject.tag) && 
        obj.gameObject.layer == LayerMask.NameToLayer(Layers.GRID))
      {
        _waitForMove = startElevatingDelay;
      }
    }

    private void FixedUpdate()
    {
      ReportNewHeightIfNeeded();
      
      DetermineAcceleration();
      // The force is applied on every physics step, so the balloon's motion follows _currentForce
      // against gravity.
      topBalloonRigidBody.AddForce(Vector2.up * _currentForce, ForceMode2D.Force);
    }

    private void ReportNewHeightIfNeeded()
    {
      var newHeight = transform.position.y;
      if (newHeight > _highestHeight)
      {
        _highestHeight = newHeight;
        balloonReachedNewHeightSignal.Dispatch(this, _highestHeight);
      }
    }

    /// <summary>
    /// With the defaults, the force starts at 150 and rises by 10 per step to 300 while
    /// accelerating. While decelerating it falls by 10 per step back to 150. Below the floor it
    /// gains 10*10=100 per step with no limit, and on the first step back above the floor it is
    /// clamped to 300.
    /// </summary>
    private void DetermineAcceleration()
    {
      if (transform.position.y < _minimumHeight)
      {
        _currentForce += forceChangeValue * breakingFreeForceChangeFactor;
      }
      else
      {
        if (_currentForce > elevatingForce)
        {
          _currentForce = elevatingForce;
        }

        if (_waitForMove > 0.0f)
        {
          // Time.deltaTime inside FixedUpdate gives the fixed step length, so the delay counts
          // down in physics time.
          _waitForMove -= Time.deltaTime;
        }

        if (_waitForMove <= 0.0f)
        {
          Accelerate();
        }
        else
        {
          Decelerate();
        }
      }
    }

    private void Decelerate()
    {
      if (_currentForce > equilibriumForce)
      {
        _currentForce -= forceChangeValue;
      }

      // The top flame is stopped while the balloon waits, and it restarts only in Accelerate.
      if (topFlameParticleSystem.isPlaying)
      {
        topFlameParticleSystem.Stop(true);
      }
    }

    private void Accelerate()
    {
      if (_currentForce < elevatingForce)
      {
        _currentForce += forceChangeValue;
      }

      // The sound and flame start only at the beginning of an acceleration phase, not on every
      // step. Two of the PlaySFX arguments are randomized for each play.
      if (!topFlameParticleSystem.isPlaying)
      {
        AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BALLOON_ACCELERATES_CAST, false, 0, 
          UnityEngine.Random.Range(0.8f, 1.0f), 
          UnityEngine.Random.Range(0.6f, 1.0f));
        topFlameParticleSystem.Play(true);
      }
    }

    private IEnumerator PlaySideFlameForOneSecond()
    {
      _areSideFlamesPlaying = true;
      
      _leftFlameParticleSystem.Play(true);
      _rightFlameParticleSystem.Play(true);
      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BALLOON_FLAMETHROWER, false, 
        Random.Range(0, Sounds.Gameplay.BALLOON_FLAMETHROWER_VARIATIONS), 1, 8);
      
      // The flag is cleared only after the wait and stop, which is what lets PlaySideFlameEffect
      // ignore calls made during that second.
      yield return new WaitForSeconds(1.0f);
      _leftFlameParticleSystem.Stop(true);
      _rightFlameParticleSystem.Stop(true);
      
      _areSideFlamesPlaying = false;
    }
  }
}
