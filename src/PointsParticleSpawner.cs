/*
 * Empty component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class PointsParticleSpawner : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
    
    }
}
