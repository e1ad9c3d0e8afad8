// Stand-in for Unity's uGUI (UnityEngine.UI) and its Canvas / CanvasGroup: components holding their state; no drawing, no layout.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        [SerializeField] Material m_Material;
        static Material _defaultMaterial;
        // Unity's Graphic answers its default material while none is set.
        public virtual Material material { get => m_Material ?? defaultMaterial; set => m_Material = value; }
        public virtual Material defaultMaterial => _defaultMaterial ??= new Material((Shader)null);
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// Does nothing, and Image inherits it unchanged, so an Image here keeps its size, unlike
        /// Unity's Image, which sizes its rect to its sprite.
        /// </summary>
        public virtual void SetNativeSize() { }
        /// <summary>
        /// Only clears, and Clear itself is empty here; Unity's Graphic fills the helper with a
        /// quad over its rect in its color.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float _fillAmount = 1f;
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
        public override void SetNativeSize()
        {
            if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        /// <summary>False when interactable is, or when a CanvasGroup on this object or above (up to one that ignores its
        /// parent groups) is enabled and not interactable.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) break;
            }
            return true;
        }

        /// <summary>Held down by a finger (UnityEngine.StandIn.HostUI.Press).</summary>
        internal bool pressed;
        protected bool IsPressed() => isActiveAndEnabled && pressed;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        /// <summary>Setting a new value fires onValueChanged; in a group that forbids it, the last toggle on stays on.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value || (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this))) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
        public ToggleGroup group
        {
            get => m_Group;
            set { if (m_Group != null) m_Group.Unregister(this); m_Group = value; if (value != null) { value.Register(this); if (m_IsOn) value.NotifyToggleOn(this); } }
        }
        void OnEnable() { if (m_Group != null) m_Group.Register(this); }
        void OnDisable() { if (m_Group != null) m_Group.Unregister(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        [NonSerialized] List<Toggle> _toggles;
        List<Toggle> Toggles => _toggles ??= new List<Toggle>();
        internal void Register(Toggle t) { if (!Toggles.Contains(t)) Toggles.Add(t); }
        internal void Unregister(Toggle t) => Toggles.Remove(t);
        internal bool AnyOtherOn(Toggle toggle) => Toggles.Exists(t => t != toggle && t.isOn);
        public void NotifyToggleOn(Toggle toggle) { foreach (var t in Toggles.ToArray()) if (t != toggle && t.isOn) t.isOn = false; }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public string text = "";
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class LayoutElement : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty here; Unity queues the rect's layout to be rebuilt before the next render.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public class VertexHelper
    {
        public void Clear() { }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>Not part of Unity: the host's finger on a UI element, for the frame of a tap.</summary>
    public static class HostUI
    {
        public static void Press(UnityEngine.UI.Selectable selectable, bool down) { selectable.pressed = down; }
    }
}
