// Engine stand-in: the Input System's action, as InputControl uses it; Move reads the arrow keys.
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        bool enabled;

        public InputAction(string name = null) { }

        public void Enable() => enabled = true;

        public void Disable() => enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct =>
            (TValue)(object)(enabled ? Engine.arrowKeys : Vector2.zero);
    }
}
