/*
 * Drives the scene object of one turbine. ConnectBubble pins the turbine to its bubble with a
 * hinge joint, and for weak-connecting bubbles it also ties the turbine to the clogging bubble
 * with distance joints. UnclogTurbine drops those ties and starts a fixed-step routine that pushes
 * the turbine along its negative right axis and pushes any balloon inside the flame along its
 * right axis. Disconnect removes all joints and stops a running fire. ConnectBubble reads data, so
 * the data must be attached first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles.gameplay
{
  public class TurbineBehaviour : foundation.DataBehaviour<TurbineData>
  {
    public Rigidbody2D rigidbody2DHere;

    public TurbineFlameTrigger turbineFlameTrigger;
    public ParticleSystem fireParticles;
    public float forceWhileFalling = 80f;

    private Coroutine _flyingCoroutine;

    private HingeJoint2D _hingeJoint;
    private Rigidbody2D _objectiveBallonRigidbody;

    private List<DistanceJoint2D> _distanceJointsToCloggingBubble = new List<DistanceJoint2D>();

    /// <summary>
    /// These are only defaults: ConnectBubble overwrites both from data, and OnTurbineFall later
    /// replaces the force.
    /// </summary>
    private float _fireDuration = 3.5f;
    private float _flyingForce = 400f;

    public void ConnectBubble(BubbleBehaviour bubbleBehaviour, BubbleBehaviour cloggingBubble)
    {
      // Rotation is set before the anchors below are computed, because they are turned by
      // transform.rotation.
      UpdateMuzzleRotation();

      if (_hingeJoint != null)
      {
        throw new UnityException("Trying to connect to a turbine twice");
      }

      _fireDuration = data.duration;
      _flyingForce = data.force;

      Rigidbody2D connectedRigidbody = bubbleBehaviour.rigidbody2DHere;

      _hingeJoint = gameObject.AddComponent<HingeJoint2D>();
      _hingeJoint.connectedBody = connectedRigidbody;
      _hingeJoint.autoConfigureConnectedAnchor = true;
      _hingeJoint.enableCollision = false;

      _hingeJoint.limits = new JointAngleLimits2D
      {
        min = 0f,
        max = 0f
      };

      var isWeakConnecting = data.connectedBubble.GridNodeData.isWeakConnecting;
      _hingeJoint.useLimits = !isWeakConnecting;

      // Two anchors at (0.4, ±0.2) are turned by the muzzle rotation, with one distance joint to
      // the clogging bubble for each; UnclogTurbine removes them.
      if (isWeakConnecting) {
        Vector2[] anchors = { new Vector2(0.4f, 0.2f), new Vector2(0.4f, -0.2f) };
        for (var i = 0; i < anchors.Length; i++) {
          var joint = gameObject.AddComponent<DistanceJoint2D>();
          _distanceJointsToCloggingBubble.Add(joint);
          joint.connectedBody = cloggingBubble.rigidbody2DHere;
          joint.anchor = transform.rotation * anchors[i];
        }
      }
    }

    public void Disconnect ()
    {
      if (_hingeJoint != null)
      {
        Destroy(_hingeJoint);
        _hingeJoint = null;
      }

      CleanUpDistanceJointsToCloggingBubble();

      if (_flyingCoroutine != null)
      {
        StopCoroutine(_flyingCoroutine);
        _flyingCoroutine = null;
        DeactivateTurbineFire();
      }
    }

    public void UnclogTurbine()
    {
      CleanUpDistanceJointsToCloggingBubble();

      // This throws only while a routine is running; once a routine ends, the field is null again.
      if (_flyingCoroutine == null)
      {
        _flyingCoroutine = StartCoroutine(FlyingRoutine());
      }
      else
      {
        throw new UnityException("Turbine got unclogged twice");
      }
    }

    public void OnObjectiveBalloonEnteredFlame(Rigidbody2D objectiveBallonRigidbody)
    {
      _objectiveBallonRigidbody = objectiveBallonRigidbody;
    }

    public void OnObjectiveBalloonExitedFlame()
    {
      _objectiveBallonRigidbody = null;
    }

    public void OnTurbineFall()
    {
      _flyingForce = forceWhileFalling;
    }

    IEnumerator FlyingRoutine()
    {
      ActivateTurbineFire();
      // Limits are switched on here even for weak-connecting turbines, so once firing begins the
      // zero-width limits hold the turbine's angle against the bubble.
      _hingeJoint.useLimits = true;

      float duration = 0f;
      // A negative duration keeps the loop running until Disconnect stops it; a duration of 3.5
      // with a 0.02 fixed step runs 175 steps.
      while (duration < _fireDuration || _fireDuration < 0f)
      {
        Vector3 direction = -transform.right;

        rigidbody2DHere.AddForce(direction * _flyingForce, ForceMode2D.Force);

        if (_objectiveBallonRigidbody)
        {
          // The balloon is pushed opposite to the force on the turbine, with the same magnitude,
          // and the force is re-read each step.
          _objectiveBallonRigidbody.AddForce(transform.right * _flyingForce, ForceMode2D.Force);
        }

        duration += Time.fixedDeltaTime;
        yield return new WaitForFixedUpdate();
      }

      DeactivateTurbineFire();
      _flyingCoroutine = null;
    }

    private void UpdateMuzzleRotation ()
    {
      config.TurbineRotationType turbineRotation = data.turbineType;
      // Each step of the rotation type is 60 degrees, so an underlying value of 2 gives 120.
      float angle = (int)turbineRotation * 60;
      transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    private void ActivateTurbineFire ()
    {
      turbineFlameTrigger.gameObject.SetActive(true);
      fireParticles.Clear(true);
      fireParticles.Play(true);
    }

    private void DeactivateTurbineFire ()
    {
      turbineFlameTrigger.gameObject.SetActive(false);
      fireParticles.Stop(true);
    }

    private void CleanUpDistanceJointsToCloggingBubble ()
    {
      foreach (var joint in _distanceJointsToCloggingBubble)
      {
        Destroy(joint);
      }
      _distanceJointsToCloggingBubble.Clear();
    }
  }
}
