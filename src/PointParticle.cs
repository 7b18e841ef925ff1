using TMPro;
using UnityEngine;

public class PointParticle : MonoBehaviour
{
    /// <summary>
    /// Negative values show red, positive show green with a leading plus, and zero leaves the text
    /// empty so nothing is visible.
    /// </summary>
    public TMP_Text pointText;
    public float timeToLive = 2f;
    public Vector3 moveDirection;
    private float timer;
    
    public void SetScore(int value)
    {
        if (value < 0) { 
            pointText.text = value.ToString();
            pointText.color = Color.red;
        }
        else if (value == 0)
        {
            pointText.text = "";
        }
        else
        {
            pointText.text = "+" + value.ToString();
            pointText.color = Color.green;
        }
    }
    
    private void Update()
    {
        transform.position += moveDirection*Time.deltaTime;
        timer += Time.deltaTime;
        
        // Fading starts after two thirds of the lifetime; with timeToLive 2 that is at about 1.33
        // s, and alpha drops by one per 0.67 s, reaching zero as the object is destroyed.
        if (timer > timeToLive/1.5)
        {
            var color = pointText.color;
            color.a -= (Time.deltaTime/(timeToLive/3f));
            pointText.color = color;   
        }
        
        if (timer > timeToLive)
        {
            Destroy(gameObject);
        }
    }
    
}
