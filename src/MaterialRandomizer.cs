using UnityEngine;

/// <summary>
/// Picks one of the assigned materials at random when the object starts.
/// </summary>
public class MaterialRandomizer : MonoBehaviour
{
    public Material[] materials;
    // Start is called before the first frame update
    void Start()
    {
        // The upper bound of the int Range is exclusive, so every index is valid; an empty array
        // throws here.
        GetComponent<Renderer>().material = materials[Random.Range(0, materials.Length)];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
