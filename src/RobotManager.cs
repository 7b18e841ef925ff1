/*
 * Routes the Switch input to one robot. The last character of the control's text picks the index,
 * with character code 49 ('1') giving 0 and '2' giving 1. That robot and its matching light are
 * then toggled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class RobotManager : MonoBehaviour
{
    public List<RobotController> robots;
    public List<Light> lights;
    public Controls controls;

    public bool canToggle;

    private void Awake() {
        controls = new Controls();
        controls.Player.Switch.performed += ctx => ToggleRobot(ctx.control.ToString());
    }

    void ToggleRobot(string controlName)
    {
        if(canToggle)
        {
            int i = controlName[controlName.Length-1] - 49;
            // Lights are toggled by the same index, so the lights list must cover every robot
            // index.
            if(i < robots.Count)
            {
                robots[i].Toggle();
                lights[i].enabled = !lights[i].enabled;
            }
        }
    }

    private void OnEnable() {
        controls.Enable();
    }
    private void OnDisable() {
        controls.Disable();
    }
}
