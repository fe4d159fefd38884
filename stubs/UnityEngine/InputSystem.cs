// Stand-in for Unity's Input System (InputActionMap, InputAction and their bindings): actions read
// the same keyboard and mouse as Input, and an enabled button action is performed when its key goes down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();
        public InputActionMap(string name = null) { }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding);
            actions.Add(action);
            return action;
        }
        public InputAction FindAction(string actionNameOrId) => actions.FirstOrDefault(a => a.name == actionNameOrId);
        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public class InputAction
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        readonly List<string> bindings = new List<string>();
        readonly Dictionary<string, string> parts = new Dictionary<string, string>();
        public string name { get; }
        public InputActionType type { get; }
        public bool enabled => enabledActions.Contains(this);
        public event Action<CallbackContext> performed;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) bindings.Add(binding);
        }

        public void Enable() { if (!enabled) enabledActions.Add(this); }
        public void Disable() => enabledActions.Remove(this);

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public struct CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string name, string binding)
            {
                action.parts[name.ToLowerInvariant()] = binding;
                return this;
            }
        }

        public struct CallbackContext { }

        static KeyCode Key(string path) =>
            Enum.TryParse<KeyCode>(path.Substring(path.IndexOf('/') + 1), true, out var k) ? k : KeyCode.None;
        bool Held(string part) => parts.TryGetValue(part, out var path) && Input.GetKey(Key(path));

        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (!enabled) return default;
            object value;
            if (parts.Count > 0)
            {
                var v = new Vector2((Held("right") ? 1 : 0) - (Held("left") ? 1 : 0), (Held("up") ? 1 : 0) - (Held("down") ? 1 : 0));
                value = v.magnitude > 1 ? v / v.magnitude : v;
            }
            else if (bindings.Contains("<Mouse>/delta")) value = Host.mouseDelta;
            else value = bindings.Any(b => Input.GetKey(Key(b))) ? 1f : 0f;
            return (TValue)value;
        }

        internal static void Fire()
        {
            foreach (var a in enabledActions.ToList())
                if (a.enabled && a.type == InputActionType.Button && a.bindings.Any(b => Input.GetKeyDown(Key(b))))
                {
                    try { a.performed?.Invoke(new CallbackContext()); }
                    catch (Exception e) { Host.Say("error " + e); }
                }
        }
    }
}
