using UnityEngine;

/// <summary>
/// Spins the object a fixed step each physics tick.
/// </summary>
public class ItemRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Two degrees per fixed step, so the speed follows the fixed timestep and not the frame
        // rate.
        transform.Rotate(0, 0, 2);
    }
}
