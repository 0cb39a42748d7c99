// Stand-in for the Unity engine's UI types (UnityEngine.UI, UnityEngine.Events): components that
// hold what they show; a button's onClick runs its listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
    }

    public class Image : Component
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Slider : Component
    {
        /// <summary>
        /// Unlike Unity's Slider, which clamps to its min and max and fires onValueChanged, this
        /// stub stores any value unchanged.
        /// </summary>
        public float value { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}
