using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as the Input System generates them from the input asset; built here in
/// code.
/// </summary>
public class Controls
{
    public PlayerActions Player = new PlayerActions();

    public void Enable()
    {
        Player.Enable();
    }

    public void Disable()
    {
        Player.Disable();
    }

    public class PlayerActions
    {
        public InputAction Move = Axis("Move", "s", "w");
        public InputAction Rotate = Axis("Rotate", "a", "d");
        public InputAction RotateTurret = Axis("RotateTurret", "q", "e");
        public InputAction Use = new InputAction("Use", InputActionType.Button, "<Keyboard>/space");
        public InputAction ResetView = new InputAction("ResetView", InputActionType.Button, "<Keyboard>/r");
        public InputAction Switch = new InputAction("Switch", InputActionType.Button);
        public InputAction SwitchCamera = new InputAction("SwitchCamera", InputActionType.Button, "<Keyboard>/c");

        public PlayerActions()
        {
            // RobotManager reads the robot's number off the end of the pressed key's name.
            for(int i = 1; i <= 4; i++)
                Switch.AddBinding("<Keyboard>/" + i);
        }

        InputAction[] All => new[] { Move, Rotate, RotateTurret, Use, ResetView, Switch, SwitchCamera };

        public void Enable()
        {
            foreach(InputAction action in All)
                action.Enable();
        }

        public void Disable()
        {
            foreach(InputAction action in All)
                action.Disable();
        }
    }

    /// <summary>
    /// A 1D axis: the negative key reads -1, the positive one 1.
    /// </summary>
    static InputAction Axis(string name, string negative, string positive)
    {
        InputAction action = new InputAction(name);
        action.AddCompositeBinding("1DAxis").With("Negative", "<Keyboard>/" + negative).With("Positive", "<Keyboard>/" + positive);
        return action;
    }
}
