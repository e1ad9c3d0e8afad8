/*
 * Base classes and helpers shared by the level configs. An id comes first, and inheritance then
 * adds a transform, a grid cell, a reference id or a pair of logic switch references. Vec3 and
 * Quat are plain serializable copies of Unity's vector and quaternion. TransformConfig applies all
 * three in local space.
 */
using UnityEngine;
#pragma warning disable 414

namespace alsanor.spiritbubbles.gameplay.config
{
    // For id-only configs
    [System.Serializable]
    public abstract class BaseIdConfig
    {
        public int id = 0;
    }

    // Transformable: can be transformed with TransformConfig
    [System.Serializable]
    public abstract class BaseTransformableConfig : BaseIdConfig
    {
        public TransformConfig transform;
    }

    [System.Serializable]
    public abstract class BaseGridConfig : BaseIdConfig
    {
        // the grid position in x, y
        public int gridX;
        public int gridY;
    }

    // Points to another, external object
    [System.Serializable]
    public abstract class BaseReferencingConfig : BaseTransformableConfig
    {
        // refers to the id of the target
        public int referenceId = 0;
    }

    // Transformable: can be transformed with TransformConfig
    [System.Serializable]
    public abstract class BaseLogicSwitchConfig : BaseTransformableConfig
    {
        // the id of the associated logic-sender object, -1 is 'no id'
        public int switchOnRef = -1;
        public int switchOffRef = -1;
    }

    // helper classes
    [System.Serializable]
    public class Vec3
    {
        public float x;
        public float y;
        public float z;

        /// <summary>
        /// Copies each component into a new instance.
        /// </summary>
        public static Vec3 FromVector3(Vector3 v)
        {
            var result = new Vec3();
            result.x = v.x;
            result.y = v.y;
            result.z = v.z;
            return result;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(x, y, z);
        }
    }

    [System.Serializable]
    public class Quat
    {
        public float x;
        public float y;
        public float z;
        /// <summary>
        /// w starts at 1, so a new Quat with zero x, y and z is the identity rotation, not an
        /// all-zero quaternion.
        /// </summary>
        public float w = 1f;

        public static Quat FromQuaternion(Quaternion q)
        {
            var result = new Quat();
            result.x = q.x;
            result.y = q.y;
            result.z = q.z;
            result.w = q.w;
            return result;
        }

        public Quaternion ToQuaternion()
        {
            return new Quaternion(x, y, z, w);
        }
    }

    [System.Serializable]
    public class TransformConfig
    {
        public Vec3 pos;
        public Quat rot;
        public Vec3 scl;

        /// <summary>
        /// Sets local values, so the result is relative to the parent; pos, rot and scl are each
        /// dereferenced, so none may be null.
        /// </summary>
        public void ApplyTo(Transform transform)
        {
            transform.localPosition = pos.ToVector3();
            transform.localRotation = rot.ToQuaternion();
            transform.localScale = scl.ToVector3();
        }
    }
}
