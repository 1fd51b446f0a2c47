// Stand-in for the Unity UI and event system: text and image components hold what the game sets,
// and since no UI is drawn here, a raycast finds nothing under the pointer.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        /// <summary>
        /// The scene's EventSystem object.
        /// </summary>
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
    }
}
