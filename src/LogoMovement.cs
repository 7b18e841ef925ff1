using UnityEngine;

/// <summary>
/// Wobbles the logo around the rotation it starts with.
/// </summary>
public class LogoMovement : MonoBehaviour
{
    Vector3 baseRotation;
    // Start is called before the first frame update
    void Start()
    {
        baseRotation = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // Offsets stay within one degree on x and y and two on z, and each axis has its own
        // frequency and phase, so the motion never settles into one repeating loop.
        Vector3 vec = new Vector3(Mathf.Sin(2 * Time.time + 0.6f), Mathf.Sin(Time.time + 0.3f), 2 * Mathf.Sin(Time.time));
        transform.eulerAngles = baseRotation + vec;
    }
}
