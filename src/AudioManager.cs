/*
 * Keeps the first instance as a shared singleton that plays a positive or negative clip through
 * one AudioSource, starting playDelay seconds after each call.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour{

    public static AudioManager instance;

    public AudioClip positive, negative;
    public AudioSource _source;

    public float playDelay = 1f;

    public void Awake(){
        if (instance == null){
            instance = this;
        } else {
            // Removes only this duplicate component, not its GameObject.
            Destroy(this);
        }
    }

    public void PlayPositive(){
        
        _source.clip = positive;
        _source.PlayDelayed(playDelay);
    }

    public void PlayNegative(){
        _source.clip = negative;
        _source.PlayDelayed(playDelay);
    }

}
