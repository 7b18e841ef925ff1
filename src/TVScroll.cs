using UnityEngine;

public class TVScroll : MonoBehaviour
{
    public float speed;
    public float duration;
    public float scale;
    Material _material;
    private int offset;
    void Start()
    {
        _material = GetComponent<MeshRenderer>().material;
        // A random offset of 0 to 9 seconds desynchronises screens within the 20-second cycle.
        offset = Random.Range(0, 10);
    }

    void Update()
    {
        // This wave thing is just to make it move up and down in a wave
        if ((offset+Time.time)%20 < duration)
        {
            // The wave amplitude is 1/scale, so scale 2 moves between -0.5 and 0.5.
            float wave = Mathf.Sin((Time.time)/(1/speed))/scale;
            _material.mainTextureOffset = new Vector2(0,wave);
        }
        else
        {
            _material.mainTextureOffset = new Vector2(0,0);
        }
    }
}
