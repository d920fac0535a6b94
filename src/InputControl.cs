using UnityEngine.InputSystem;

/// <summary>
/// The Input System's generated wrapper for this game's actions, kept to the Player map's Move
/// action (a Vector2 from the arrow keys).
/// </summary>
public class InputControl
{
    public PlayerActions Player { get; } = new PlayerActions();

    public void Enable()
    {
        Player.Move.Enable();
    }

    public void Disable()
    {
        Player.Move.Disable();
    }

    public class PlayerActions
    {
        public InputAction Move { get; } = new InputAction("Move");
    }
}
