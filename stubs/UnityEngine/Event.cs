// Stand-in for UnityEngine.Event: the keyboard or mouse event of this frame, as OnGUI sees it; null when the frame had none.
namespace UnityEngine
{
    public class Event
    {
        public static Event current => Input.anyKeyDown ? new Event() : null;

        public bool isMouse => Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2);
        public bool isKey => !isMouse;
    }
}
