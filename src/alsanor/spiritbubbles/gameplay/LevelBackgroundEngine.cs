/*
 * Makes a background scene's camera follow the gameplay camera with parallax. BindCamera records
 * where both cameras start and stores the coefficient. After that, every LateUpdate puts the scene
 * camera at its own start plus the gameplay camera's movement since binding, times the
 * coefficient. gameplayCamera must be assigned before BindCamera runs.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    /// <summary>
    /// Moves the camera of the level background scene along with the gameplay camera, scaled by the parallax coefficient.
    /// </summary>
    public class LevelBackgroundEngine : BaseEngine, ILevelBackgroundEngine
    {
        public Camera gameplayCamera;

        private Transform _sceneCameraTransform;
        private Vector3 _sceneCameraOrigin;
        private Vector3 _gameplayCameraOrigin;
        private float _parallaxCoefficient;

        public void BindCamera(Camera sceneCamera, float parallaxCoefficient)
        {
            _sceneCameraTransform = sceneCamera.transform;
            _sceneCameraOrigin = _sceneCameraTransform.position;
            _gameplayCameraOrigin = gameplayCamera.transform.position;
            _parallaxCoefficient = parallaxCoefficient;
        }

        private void LateUpdate()
        {
            if (_sceneCameraTransform == null)
            {
                return;
            }

            Vector3 gameplayCameraOffset = gameplayCamera.transform.position - _gameplayCameraOrigin;
            // Example: with a coefficient of 0.5, a gameplay camera that has moved 4 units right
            // since binding puts the scene camera 2 units right of its start. A coefficient of 0
            // keeps it still, and 1 copies the movement.
            _sceneCameraTransform.position = _sceneCameraOrigin + gameplayCameraOffset * _parallaxCoefficient;
        }
    }
}
