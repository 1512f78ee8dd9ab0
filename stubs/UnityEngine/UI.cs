// Stand-in for Unity's UI package (UnityEngine.UI), not Unity's code: an image keeps its sprite, a button its click event.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
