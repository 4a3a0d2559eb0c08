// Stand-in for Unity's UnityEngine.Input (engine API): keys, mouse buttons and position, from state the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        // the state the host set, and the state as of the current frame (down = pressed since the last frame)
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> frameHeld = new HashSet<KeyCode>(), frameDown = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetKey(KeyCode key) { return frameHeld.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(KeyCode key) { return frameDown.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        // Unity's key names, as far as the game uses them: "a".."z", "0".."9" and "space".
        static KeyCode KeyFromName(string name) {
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name == "space") return KeyCode.Space;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void Set(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        internal static void SetMouse(Vector3 position) { mouse = position; }

        internal static void BeginFrame() {
            frameDown.Clear();
            foreach (var k in held) if (!frameHeld.Contains(k)) frameDown.Add(k);
            frameHeld.Clear();
            frameHeld.UnionWith(held);
        }

        internal static void Reset() {
            held.Clear(); frameHeld.Clear(); frameDown.Clear();
            mouse = Vector3.zero;
        }
    }
}
