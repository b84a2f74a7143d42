// A plain stand-in for the Unity engine's input system, which is not rebuilt here: the host sets
// each callback's phase and each action's value.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public InputAction(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public object value { get; set; }

        public T ReadValue<T>() where T : struct => value is T read ? read : default;

        /// <summary>
        /// In the Input System these flags are read-only and follow from the action's phase, so
        /// only one holds at a time; here any of them can be set.
        /// </summary>
        public struct CallbackContext
        {
            public bool started { get; set; }

            public bool performed { get; set; }

            public bool canceled { get; set; }

            public double duration { get; set; }
        }
    }

    public class InputActionAsset
    {
        readonly List<InputAction> actions = new List<InputAction>();

        public InputAction Add(string name)
        {
            actions.Add(new InputAction(name));
            return actions[actions.Count - 1];
        }

        public InputAction FindAction(string actionNameOrId) => actions.Find(a => a.name == actionNameOrId);
    }

    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions { get; } = new InputActionAsset();
    }
}

namespace UnityEngine.Scripting.APIUpdating
{
    public class MovedFromAttribute : Attribute
    {
        public MovedFromAttribute(string sourceNamespace)
        {
        }
    }
}
