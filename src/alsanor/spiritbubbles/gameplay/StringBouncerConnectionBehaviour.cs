/*
 * Places a connection's sprite and collider as a segment from one pin to another.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
    public class StringBouncerConnectionBehaviour : DataBehaviour<StringBouncerConnectionData>
    {
        public BoxCollider2D boxCollider;
        public SpriteRenderer spriteRenderer;

        public void Connect(StringBouncerBehaviour bouncer1, StringBouncerBehaviour bouncer2)
        {
            var deltaPosition = bouncer2.transform.position - bouncer1.transform.position;
            // The Y scale is the pin distance divided by the collider's unscaled height. Pins 3
            // units apart with a collider height of 0.5 give a scale of 6. The object is parented
            // under bouncer1 at its origin with its up axis pointing at bouncer2.
            var length = deltaPosition.magnitude / boxCollider.size.y;
            transform.SetParent(bouncer1.transform);
            transform.localPosition = Vector3.zero;
            transform.up = deltaPosition;
            transform.localScale = new Vector3(1, length, 1);
        }
    }
}
