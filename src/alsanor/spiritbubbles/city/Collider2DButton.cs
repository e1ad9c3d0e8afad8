/*
 * Handles one press-and-release cycle of mouse button 0 at a time. The press arms the button only
 * if it starts over the collider, and the release fires onClick only if the pointer is still over
 * it. Hit tests use Camera.main and the collider's axis-aligned bounds, so a rotated collider is
 * tested against its enclosing box.
 */
using UnityEngine;
using UnityEngine.Events;

namespace alsanor.spiritbubbles.city
{
    /// <summary>
    /// World-space button: a sprite pressed through the 2D collider on its object.
    /// Shows <see cref="pressedSprite"/> while held and invokes <see cref="onClick"/> when released over it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class Collider2DButton : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        public SpriteRenderer targetGraphic;
        public Sprite normalSprite;
        public Sprite pressedSprite;

        private bool _isPressed;

        public Collider2D attachedCollider
        {
            get { return GetComponent<Collider2D>(); }
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press that starts outside the button, or while it is not interactable, leaves
                // it unarmed, so a later release over it fires nothing.
                _isPressed = interactable && IsPointerOver();
                SetSprite(_isPressed ? pressedSprite : normalSprite);
            }
            else if (_isPressed && Input.GetMouseButtonUp(0))
            {
                _isPressed = false;
                SetSprite(normalSprite);
                // Releasing away from the button cancels the click, but the sprite still goes back
                // to normal.
                if (interactable && IsPointerOver())
                {
                    onClick.Invoke();
                }
            }
        }

        private bool IsPointerOver()
        {
            Camera camera = Camera.main;
            Collider2D buttonCollider = attachedCollider;
            // With no main camera, or a missing or disabled collider, there is never a hit.
            if (camera == null || buttonCollider == null || !buttonCollider.enabled)
            {
                return false;
            }

            // Only x and y are compared, so the z value from ScreenToWorldPoint does not affect
            // the test.
            Vector3 point = camera.ScreenToWorldPoint(Input.mousePosition);
            Bounds bounds = buttonCollider.bounds;
            return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
        }

        private void SetSprite(Sprite sprite)
        {
            // A missing renderer or sprite leaves the current sprite as it is.
            if (targetGraphic != null && sprite != null)
            {
                targetGraphic.sprite = sprite;
            }
        }
    }
}
