/*
 * Each physics step pulls the rigidbody toward every active magnet whose radius reaches it, raises
 * drag near a touching magnet, and reports one lightning bolt and one color per magnet in range.
 * FixedUpdate sums the force of each in-range magnet as a falloff-curve value times a strength
 * multiplier times a fixed scale, then applies the total once. The color mixer is the state shared
 * between steps: FixedUpdate refills it, and Update reads it to start, recolor or stop the
 * particles. MagnetsProvider must be assigned before the first physics step.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;
    using config;
    using UnityEngine;

    //Can be added to any component which should be influenced by Iron Magnets
    public class IronMagnetInfluencedBehaviour : MonoBehaviour
    {
        //All the magnets that are in the game at the moment get tracked in here
        public IActiveMagnetsProvider MagnetsProvider { get; set; }

        //Rigidbody that gets pulled and Curve that describes the force-falloff
        public Rigidbody2D rigidBody2D;
        public AnimationCurve effectCurve;

        //Lightning-Effect and Particle-Effect
        public IronMagnetLightningEffectRenderer lightningEffect;
        public ParticleSystem particles;

        //Scale of the forces of the magnets
        private const float FORCE_SCALE = 1300;

        //Strengths of the different magnets
        private const float STRENGTH_LIGHT = 1;
        private const float STRENGTH_MEDIUM = 2;
        private const float STRENGTH_HEAVY = 4;

        //Colors for the lightning-effect and particles
        private readonly Color COLOR_LIGHT = new Color(0.5f, 1f, 1f);
        private readonly Color COLOR_MEDIUM = new Color(0.5f, 1f, 0.5f);
        private readonly Color COLOR_HEAVY = new Color(1f, 0.5f, 0.5f);

        //Change in the Bubbles rigidbody to stop it from slingshotting away
        private const float DEFAULT_LINEAR_DRAG = 0.3f;
        private const float TOUCHING_LINEAR_DRAG = 500f;
        private const float TOUCHING_RADIUS = 1.2f;
        private const float TOUCHING_DRAG_INCREASE = 500f;

        private readonly ColorMixer _colorMixer = new ColorMixer();

        private bool _isEnabled = true;

        private void FixedUpdate()
        {
            List<IronMagnetBehaviour> magnets = MagnetsProvider.ActiveMagnets;

            bool isAnyMagnetClose = false;

            // Both are cleared every step, even when disabled, so lightning and particles die out
            // once no magnet is in range or after Disable.
            lightningEffect.BeginUpdateData();
            _colorMixer.Reset();

            // When disabled nothing is added and isAnyMagnetClose stays false, so drag falls back
            // to the default below.
            if (_isEnabled && magnets.Count > 0)
            {
                Vector3 forceToApply = Vector3.zero;

                for (int i = 0; i < magnets.Count; i++)
                {
                    IronMagnetBehaviour magnet = magnets[i];
                    IronMagnetData magnetData = magnet.data;

                    // The vector points from this object to the magnet, so the force pulls toward
                    // it.
                    var dir = magnet.transform.position - transform.position;
                    float sqrDir = dir.sqrMagnitude;
                    float sqrRadius = magnetData.radius * magnetData.radius;

                    // Squared distances skip a square root for magnets out of range; a magnet
                    // exactly at its radius still counts.
                    if (sqrDir <= sqrRadius)
                    {
                        // The curve input is distance over radius, from 0 to 1: distance 3 and
                        // radius 6 give sqrt(9 / 36) = 0.5.
                        float distFactor = effectCurve.Evaluate(Mathf.Sqrt(sqrDir / sqrRadius));

                        distFactor *= GetScaleFromStrength(magnetData.strength);

                        // Forces of several magnets add up; a curve value of 0.5 on a Heavy magnet
                        // gives 0.5 * 4 * 1300 = 2600 along the unit direction.
                        forceToApply += dir.normalized * distFactor * FORCE_SCALE;

                        // Touching means closer than 1.2 units, compared as squared distance 1.44.
                        if (sqrDir < TOUCHING_RADIUS * TOUCHING_RADIUS)
                        {
                            // Drag ramps up instead of jumping: with a 0.02 step it grows by 10
                            // per step, and since the check comes before the add it can end
                            // slightly above 500.
                            if (rigidBody2D.drag < TOUCHING_LINEAR_DRAG)
                            {
                                rigidBody2D.drag += Time.fixedDeltaTime * TOUCHING_DRAG_INCREASE;
                            }
                            isAnyMagnetClose = true;
                        }

                        // Bolts beyond the renderer's capacity are dropped there, but their colors
                        // still count in the mix.
                        var color = GetColorFromStrength(magnetData.strength);
                        lightningEffect.AddLightning(magnet.transform.position, transform.position, color);
                        _colorMixer.AddColor(color);
                    }
                }
                rigidBody2D.AddForce(forceToApply);
            }
            // Drag snaps straight back to the default as soon as no magnet is within touching
            // radius.
            if (!isAnyMagnetClose)
            {
                rigidBody2D.drag = DEFAULT_LINEAR_DRAG;
            }
        }

        void Update()
        {
            // Update runs per rendered frame and sees the colors left by the latest physics step.
            if (_colorMixer.ColorCount > 0)
            {
                particles.startColor = _colorMixer.MixedColor;
                if (!particles.isPlaying)
                {
                    particles.Play();
                }
            }
            else if(_colorMixer.ColorCount <= 0 && !particles.isStopped)
            {
                particles.Stop();
            }
        }

        private void OnDestroy()
        {
            // The null checks cover a renderer destroyed first; hiding its object keeps the last
            // bolts from being drawn on.
            if (lightningEffect != null && lightningEffect.gameObject != null)
            {
                lightningEffect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Keeps a running average of the colors added since the last Reset.
        /// </summary>
        private class ColorMixer
        {
            private Color _color;
            public Color MixedColor { get { return _color; } }
            public int ColorCount { get; private set; }

            public ColorMixer()
            {
                ColorCount = 0;
            }

            public void Reset()
            {
                // Only the count is zeroed; the old color is overwritten by the next AddColor
                // because the count is then zero.
                ColorCount = 0;
            }

            public void AddColor(Color color)
            {
                if (ColorCount <= 0)
                {
                    _color = color;
                }
                else
                {
                    // Incremental mean (old * n + new) / (n + 1): Light (0.5, 1, 1) then Heavy (1,
                    // 0.5, 0.5) gives red, green and blue of 0.75 each.
                    _color.a = (_color.a * ColorCount + color.a) / (ColorCount + 1);
                    _color.r = (_color.r * ColorCount + color.r) / (ColorCount + 1);
                    _color.g = (_color.g * ColorCount + color.g) / (ColorCount + 1);
                    _color.b = (_color.b * ColorCount + color.b) / (ColorCount + 1);
                }
                ColorCount++;
            }
        }

        /// <summary>
        /// An unknown strength logs an error and gives zero force, yet its magnet still draws a
        /// bolt in the fallback color.
        /// </summary>
        private static float GetScaleFromStrength(IronMagnetStrength strength)
        {
            switch (strength)
            {
                case IronMagnetStrength.Light: return STRENGTH_LIGHT;
                case IronMagnetStrength.Medium: return STRENGTH_MEDIUM;
                case IronMagnetStrength.Heavy: return STRENGTH_HEAVY;
                default:
                    SBDebug.LogError("Unsupported Magnet Strength", strength.ToString());
                    return 0;
            }
        }

        private Color GetColorFromStrength(IronMagnetStrength strength)
        {
            switch (strength)
            {
                case IronMagnetStrength.Light: return COLOR_LIGHT;
                case IronMagnetStrength.Medium: return COLOR_MEDIUM;
                case IronMagnetStrength.Heavy: return COLOR_HEAVY;
                default:
                    SBDebug.LogError("Unsupported Magnet Strength", strength.ToString());
                    return Color.white;
            }
        }

        /// <summary>
        /// Nothing shown here sets the flag back, so this stops magnet forces for the rest of this
        /// object's life.
        /// </summary>
        public void Disable()
        {
            _isEnabled = false;
        }
    }
}
