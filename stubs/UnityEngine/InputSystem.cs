// Stand-in for the Input System package (UnityEngine.InputSystem): actions bound to a keyboard key
// with the "press" interaction (performed when the key goes down) or the "hold" interaction
// (performed once the key has been down HOLD_TIME on the engine clock, canceled when it comes up).
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        const float HOLD_TIME = 0.4f;

        static readonly List<InputAction> enabled_actions = new List<InputAction>();
        static readonly Dictionary<string, float> keys_down = new Dictionary<string, float>();

        readonly string binding;
        readonly string interactions;
        bool hold_performed;

        public string name { get; }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, string binding = null, string interactions = null)
        {
            this.name = name;
            this.binding = binding;
            this.interactions = interactions;
        }

        public void Enable()
        {
            if (!enabled_actions.Contains(this)) enabled_actions.Add(this);
        }

        public void Disable() => enabled_actions.Remove(this);

        /// <summary>
        /// A key of the keyboard goes down or comes up, e.g. "tab".
        /// </summary>
        internal static void Key(string key, bool down)
        {
            string control = "<Keyboard>/" + key;
            if (down) keys_down[control] = Engine.time;
            else keys_down.Remove(control);

            foreach (InputAction action in enabled_actions.ToArray())
            {
                if (action.binding != control) continue;
                if (down)
                {
                    action.hold_performed = false;
                    if (action.interactions == "press") Fire(action.performed);
                }
                else if (action.interactions == "hold") Fire(action.canceled);
            }
        }

        /// <summary>
        /// Called each frame: a hold performs once its key has been down long enough.
        /// </summary>
        internal static void Update()
        {
            foreach (InputAction action in enabled_actions.ToArray())
            {
                if (action.interactions == "hold" && !action.hold_performed &&
                    keys_down.TryGetValue(action.binding, out float since) && Engine.time - since >= HOLD_TIME)
                {
                    action.hold_performed = true;
                    Fire(action.performed);
                }
            }
        }

        static void Fire(Action<CallbackContext> handlers) => Engine.Safely(() => handlers?.Invoke(new CallbackContext()));

        public struct CallbackContext { }
    }
}
