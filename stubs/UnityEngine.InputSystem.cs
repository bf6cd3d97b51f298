// Stand-in for Unity's Input System (not the Input System itself): an action's binding, and
// interactive rebinding that takes the next control the host presses.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public InputAction(string binding) => this.binding = binding;

        public string binding { get; internal set; }
    }

    public static class InputActionRebindingExtensions
    {
        public static RebindingOperation PerformInteractiveRebinding(this InputAction action) => new RebindingOperation(action);

        public class RebindingOperation
        {
            internal static readonly List<RebindingOperation> started = new List<RebindingOperation>();
            private readonly List<string> excluded = new List<string>();
            private readonly InputAction action;

            internal RebindingOperation(InputAction action) => this.action = action;

            public RebindingOperation WithControlsExcluding(string path)
            {
                excluded.Add(path);
                return this;
            }

            public RebindingOperation Start()
            {
                started.Add(this);
                return this;
            }

            // A control that an excluded path matches is skipped; the first other one completes the rebinding.
            internal bool Complete(string control)
            {
                if (excluded.Any(control.Contains)) return false;
                action.binding = control;
                return true;
            }
        }
    }

    public static class InputSystem
    {
        // Not the Input System's: the host presses a control by its path, e.g. "<Mouse>/leftButton".
        public static void Press(string control) => InputActionRebindingExtensions.RebindingOperation.started.RemoveAll(operation => operation.Complete(control));
    }
}
