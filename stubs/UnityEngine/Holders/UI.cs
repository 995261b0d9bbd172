// Stand-in for Unity's UI, for the scripts: canvases, graphics, selectables and the event system's
// selection as plain state holders. Nothing is laid out or drawn and no pointer events are sent.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Slider : Selectable
    {
        public virtual float value { get; set; }
    }

    public class Toggle : Selectable
    {
    }

    public class Dropdown : Selectable
    {
    }
}

namespace UnityEngine.EventSystems
{
    // like Unity, the current event system is the first enabled one
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        protected virtual void OnEnable() { systems.Add(this); }
        protected virtual void OnDisable() { systems.Remove(this); }
    }
}
