/*
 * Scrolls the mesh's material texture vertically; the offset is time times speed, e.g. 5 after 10
 * s at speed 0.5.
 */
using UnityEngine;

public class Scroll : MonoBehaviour
{
    public float speed;
    Material _material;
    void Start()
    {
        _material = GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        _material.mainTextureOffset = new Vector2(0,(Time.time)/(1/speed));
    }
}
