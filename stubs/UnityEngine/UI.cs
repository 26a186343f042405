// A stand-in of the Unity engine: UnityEngine.UI (Button, Text, Image) and UnityEngine.Events, with no
// rendering behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> listeners;

        public void AddListener(UnityAction call) { (listeners ?? (listeners = new List<UnityAction>())).Add(call); }
        public void RemoveListener(UnityAction call) { if (listeners != null) listeners.Remove(call); }
        public void RemoveAllListeners() { listeners = null; }

        public void Invoke()
        {
            if (listeners == null) return;
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        [SerializeField] private Image m_Image;

        /// <summary>The target graphic; when none was set, the Image on the same object.</summary>
        public Image image
        {
            // Unity returns only the target graphic, which the editor sets when the component is
            // added. The fallback to GetComponent<Image> is this stub's alone.
            get { return m_Image != null ? m_Image : GetComponent<Image>(); }
            set { m_Image = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
