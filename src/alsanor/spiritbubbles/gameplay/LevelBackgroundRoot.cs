namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    /// <summary>
    /// Root class of a level background scene: its camera and how much it follows the gameplay camera.
    /// </summary>
    public class LevelBackgroundRoot : SceneRoot
    {
        public Camera sceneCamera;
        /// <summary>
        /// Scale applied to the gameplay camera offset: 0 keeps the background still, 1 moves it
        /// equally.
        /// </summary>
        public float parallaxCoefficient;
    }
}
