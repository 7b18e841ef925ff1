using UnityEngine;

/// <summary>
/// Breakable statue that takes points away once when it is destroyed.
/// </summary>
public class JuliusController : MonoBehaviour
{
    public GameObject statue;
    public GameObject gibs;
    public SkinnedMeshRenderer _renderer;
    public int score;
    bool isDestroyed = false;
    AudioSource _source;

    public Collide collide;
    void Awake()
    {
        int count = _renderer.sharedMesh.blendShapeCount;
        // The max of the int Range is exclusive, so any blend shape may be picked; a count of 1 or
        // less always gives index 0.
        int index = Random.Range(0, count);
        // Clears shape 0 before one shape is set to full, so at most one shape is visible.
        _renderer.SetBlendShapeWeight(0, 0);
        _renderer.SetBlendShapeWeight(index, 100);
        _source = GetComponent<AudioSource>();
    }

    public void DestroyStatue()
    {
        // Guard so repeated hits score only once.
        if(isDestroyed) return;

        _source.Play();
        isDestroyed = true;
        statue.SetActive(false);
        gibs.SetActive(true);
        // score is added as given, so it must be negative for a penalty.
        DungeonMaster.instance.AddScore(score);
        UiManager.instance.SpawnPointParticle(score, transform.position);
        // Only the room of the last robot to enter the trigger is charged; with none nothing is
        // recorded.
        if(collide.roomScoreCounter != null)
            collide.roomScoreCounter.SubstractPoints(minusPointType.statue, score);
    }
}
