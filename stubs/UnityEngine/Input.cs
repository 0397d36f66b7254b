// Stands in for the Unity engine (UnityEngine.dll, Unity 4): Input, fed one frame at a time from a queue that the
// host fills (PlayerLoop.QueueInput); a frame with nothing queued has no touch, no button and no key held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3,
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97,
    }

    public struct Touch
    {
        internal TouchPhase mPhase;
        internal Vector2 mPosition;
        internal Vector2 mDeltaPosition;

        public TouchPhase phase { get { return mPhase; } }
        public Vector2 position { get { return mPosition; } }
        public Vector2 deltaPosition { get { return mDeltaPosition; } }
    }

    public sealed class Input
    {
        sealed class State
        {
            public Touch[] touches = new Touch[0];
            public Vector3 mouse;
            public bool button;
            public int buttonIndex;
            public readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        }

        static readonly Queue<State> sQueue = new Queue<State>();
        static State sCurrent = new State();
        static State sPrevious = new State();

        internal static void Queue(Touch[] pTouches, Vector3 pMouse, bool pButton, int pButtonIndex, KeyCode[] pKeys)
        {
            State tState = new State { touches = pTouches ?? new Touch[0], mouse = pMouse, button = pButton, buttonIndex = pButtonIndex };
            if (pKeys != null) tState.keys.UnionWith(pKeys);
            sQueue.Enqueue(tState);
        }

        internal static void NextFrame()
        {
            sPrevious = sCurrent;
            sCurrent = sQueue.Count > 0 ? sQueue.Dequeue() : new State { mouse = sPrevious.mouse };
        }

        internal static void Reset()
        {
            sQueue.Clear();
            sCurrent = new State();
            sPrevious = new State();
        }

        internal static bool MouseReleased { get { return sPrevious.button && !sCurrent.button; } }

        public static int touchCount { get { return sCurrent.touches.Length; } }

        public static Touch GetTouch(int index) { return sCurrent.touches[index]; }

        public static Vector3 mousePosition { get { return sCurrent.mouse; } }

        /// <summary>
        /// Only one mouse button can be held per frame here, the one at buttonIndex, while Unity
        /// reports each button on its own, so several can be held at once.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == sCurrent.buttonIndex && sCurrent.button; }

        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && !(sPrevious.button && sPrevious.buttonIndex == button); }

        public static bool GetKey(KeyCode key) { return sCurrent.keys.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return sCurrent.keys.Contains(key) && !sPrevious.keys.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return !sCurrent.keys.Contains(key) && sPrevious.keys.Contains(key); }

        /// <summary>Only Unity's default "Fire1" is set up here: the left mouse button.</summary>
        public static bool GetButton(string buttonName)
        {
            if (buttonName != "Fire1") throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            // Here Fire1 follows a held mouse button of any index and no key, while Unity's
            // default Fire1 is the left mouse button or the left Ctrl key.
            return sCurrent.button;
        }
    }
}
