// Stand-in for Unity's UnityEngine.Input (the engine can't be had here); the host or a test sets the mouse.
namespace UnityEngine
{
    public static class Input
    {
        static bool held, target, pendingDown, pendingUp, down, up;

        public static Vector3 mousePosition { get; private set; }

        public static void SetMouse(bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed != target)
            {
                target = pressed;
                if (pressed)
                {
                    pendingDown = true;
                }
                else
                {
                    pendingUp = true;
                }
            }
        }

        // Called first thing each frame: a pending press or release lasts exactly this frame.
        internal static void NewFrame()
        {
            down = pendingDown;
            up = pendingUp;
            held = target;
            pendingDown = pendingUp = false;
        }

        internal static void Reset()
        {
            held = target = pendingDown = pendingUp = down = up = false;
            mousePosition = Vector3.zero;
        }

        public static bool GetMouseButton(int button) => button == 0 && (held || down);

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static bool GetKeyDown(KeyCode key) => false;
    }
}
