using UnityEngine;

public class CameraMovement : MonoBehaviour{
    public float strength = 1f, frequency = 1f;

    private Vector3 baseRotation;
    
    // Start is called before the first frame update
    void Start(){
        baseRotation = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update(){
        // Noise stays in 0..1, so each wander angle ranges 0..strength degrees; larger frequency
        // slows the drift.
        var wanderRotation = new Vector3(
            strength * Mathf.PerlinNoise(Time.unscaledTime / frequency, 0),
            0,
            strength * Mathf.PerlinNoise(5 + Time.unscaledTime / frequency, 0)
        );
        transform.eulerAngles = baseRotation + wanderRotation;
    }
}
