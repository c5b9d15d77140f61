// Stand-in for the Unity engine (not Unity): touch input, set by the host for each frame. As on a
// phone, the first finger also drives the mouse.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static GameObject mouseTarget;

        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        public static Vector3 mousePosition { get; private set; }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        /// <summary>
        /// The host's side: the fingers down during the next frame.
        /// </summary>
        public static void SetTouches(params Touch[] touches)
        {
            current = touches;
            if (touches.Length > 0)
            {
                mousePosition = touches[0].position;
            }
        }

        internal static void Reset()
        {
            current = new Touch[0];
            mouseTarget = null;
        }

        /// <summary>
        /// Pressing on a collider sends its object OnMouseDown; lifting sends OnMouseUp to that
        /// same object.
        /// </summary>
        internal static void SendMouseEvents()
        {
            if (current.Length == 0)
            {
                return;
            }
            if (current[0].phase == TouchPhase.Began && Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(current[0].position);
                Collider2D hit = Physics2D.Raycast(ray.origin, ray.direction).collider;
                mouseTarget = hit == null ? null : hit.gameObject;
                if (mouseTarget != null)
                {
                    Host.SendMessage(mouseTarget, "OnMouseDown", null);
                }
            }
            else if ((current[0].phase == TouchPhase.Ended || current[0].phase == TouchPhase.Canceled) && mouseTarget != null)
            {
                Host.SendMessage(mouseTarget, "OnMouseUp", null);
                mouseTarget = null;
            }
        }
    }
}
