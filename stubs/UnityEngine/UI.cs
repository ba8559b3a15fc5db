// Stand-in for the Unity engine's UI components (UnityEngine.UI) and UnityEvent: they hold their
// values; a Button's onClick is wired by the host as the scene would wire it.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
