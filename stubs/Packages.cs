// Stand-in for the two Unity packages the scripts use, TextMeshPro and the Input System, and for the
// UI namespaces they name: not the packages. Texts hold their text and colour; actions read the
// stand-in's keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text
    {
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public class InputControl
    {
        readonly string path;
        internal InputControl(string path) => this.path = path;
        public override string ToString() => "Key:" + path;
    }

    public class InputAction
    {
        public struct CallbackContext
        {
            public InputControl control { get; internal set; }
        }

        public struct CompositeSyntax
        {
            internal InputAction action;

            public CompositeSyntax With(string name, string binding)
            {
                action.bindings.Add((Key(binding), name == "Negative" ? -1 : 1));
                return this;
            }
        }

        static readonly List<InputAction> enabled = new List<InputAction>();
        /// <summary>
        /// ReadValue adds up every held key's value, so holding 1 and 2 for Switch reads 2 in this
        /// stub, whereas the Input System settles on one control and reads 1.
        /// </summary>
        readonly List<(string key, float value)> bindings = new List<(string, float)>();
        public string name { get; }
        public event Action<CallbackContext> performed;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            if (binding != null) AddBinding(binding);
        }

        static string Key(string path) => path.Substring(path.LastIndexOf('/') + 1);
        public void AddBinding(string path) => bindings.Add((Key(path), 1));
        /// <summary>
        /// The composite name is ignored, so any composite acts as a 1D axis here, unlike the Input
        /// System, which builds the composite its name gives.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax { action = this };

        public void Enable()
        {
            if (!enabled.Contains(this)) enabled.Add(this);
        }

        public void Disable() => enabled.Remove(this);

        /// <summary>
        /// The sum of the held keys' values: 1 for a held button, -1 to 1 for a 1D axis.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct =>
            (TValue)(object)(enabled.Contains(this) ? bindings.Where(b => Engine.held.Contains(b.key)).Sum(b => b.value) : 0f);

        internal static void Press(string key)
        {
            foreach (InputAction action in enabled.ToList())
                if (enabled.Contains(action) && action.bindings.Any(b => b.key == key))
                    action.performed?.Invoke(new CallbackContext { control = new InputControl("/Keyboard/" + key) });
        }
    }
}

namespace UnityEngine.UI
{
    class Placeholder
    {
    }
}

namespace UnityEngine.UIElements
{
    class Placeholder
    {
    }
}
