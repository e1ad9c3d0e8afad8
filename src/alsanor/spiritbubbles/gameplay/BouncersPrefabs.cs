/*
 * Holds prefab references assigned in the inspector and clones them on request. Plain bouncers are
 * chosen by config type. String bouncer pins and connections each have a single prefab. Clones
 * come back with no parent, and callers place them.
 */
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay.config;

namespace alsanor.spiritbubbles.gameplay
{
    public class BouncersPrefabs : MonoBehaviour
    {
        [Header("Enum bouncers")]
        public BouncerBehaviour rectBouncerPrefab;

        public BouncerBehaviour roundBouncerPrefab;

        public BouncerBehaviour squareBouncerPrefab;

        public BouncerBehaviour triangleBouncerPrefab;

        [Header("String bouncers")]
        public StringBouncerBehaviour stringBouncerPinPrefab;

        public StringBouncerConnectionBehaviour stringBouncerConnectionPrefab;

        public BouncerBehaviour Instantiate(BouncerConfig.Type type)
        {
            BouncerBehaviour source = null;
            switch (type)
            {
                case BouncerConfig.Type.Rect:
                    source = rectBouncerPrefab;
                    break;
                case BouncerConfig.Type.Round:
                    source = roundBouncerPrefab;
                    break;
                // RoundRect has no prefab, so source stays null and the code throws below. The
                // same happens for a type not listed here or for an unassigned prefab field.
                case BouncerConfig.Type.RoundRect:
                    break;
                case BouncerConfig.Type.Square:
                    source = squareBouncerPrefab;
                    break;
                case BouncerConfig.Type.Triangle:
                    source = triangleBouncerPrefab;
                    break;
            }

            if (source == null)
            {
                throw new UnityException("Unsupported bouncer type " + type);
            }

            // The clone keeps the prefab's own transform until the caller sets parent and
            // placement.
            var result = UnityEngine.Object.Instantiate(source);
            return result;
        }

        public StringBouncerBehaviour InstantiateStringBouncerPin()
        {
            var result = UnityEngine.Object.Instantiate(stringBouncerPinPrefab);
            return result;
        }

        public StringBouncerConnectionBehaviour InstantiateStringBouncerConnection()
        {
            var result = UnityEngine.Object.Instantiate(stringBouncerConnectionPrefab);
            return result;
        }
    }
}
