/*
 * Defines two custom yield instructions for coroutines. One keeps waiting while a particle system,
 * and optionally its children, is still alive. The other waits until a real-time deadline is
 * reached.
 */
using UnityEngine;

public class WaitForParticleSystem : CustomYieldInstruction
{
    readonly ParticleSystem _particleSystem;
    readonly bool _waitForChildren;

    public WaitForParticleSystem(ParticleSystem particleSystem, bool waitForChildren)
    {
        _particleSystem = particleSystem;
        _waitForChildren = waitForChildren;
    }

    public override bool keepWaiting
    {
        get { return _particleSystem.IsAlive(_waitForChildren); }
    }
}

public class WaitForSecondsRealtime : CustomYieldInstruction
{
    float _waitTime;

    public WaitForSecondsRealtime(float time)
    {
        // The deadline is fixed here, so the wait is counted from construction rather than from
        // the first yield. A zero or negative time ends the wait on the first check.
        _waitTime = Time.realtimeSinceStartup + time;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < _waitTime; }
    }
}
