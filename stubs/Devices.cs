// Stand-in for Unity's devices and assets, not the engine: sound, animation, renderers, lights,
// particles, cameras and colliders hold their state and draw or play nothing; a sound that starts
// playing prints "audio: NAME".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        float startAt = -1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            startAt = -1;
            // isPlaying stays true here until Stop, unlike Unity, where it turns false once a
            // non-looping clip ends.
            isPlaying = true;
            Debug.Log("audio: " + (clip != null ? clip.name : name));
        }

        public void PlayDelayed(float delay) => startAt = Time.unscaledTime + delay;

        public void Stop()
        {
            startAt = -1;
            isPlaying = false;
        }

        void Update()
        {
            if (startAt >= 0 && Time.unscaledTime >= startAt) Play();
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly HashSet<string> triggers = new HashSet<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AnimationEvent
    {
        public int intParameter;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Mesh : Object
    {
        public int blendShapeCount;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public readonly Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) => blendShapeWeights[index] = value;
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>
    /// Moves by speed times deltaTime; what it runs into, the host says.
    /// </summary>
    public class CharacterController : Collider
    {
        /// <summary>
        /// The y of speed moves the object too and no gravity acts, unlike Unity's SimpleMove,
        /// which ignores y and applies gravity.
        /// </summary>
        public void SimpleMove(Vector3 speed) => transform.position += speed * Time.deltaTime;
    }

    public class ControllerColliderHit
    {
        public Transform transform;
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}
