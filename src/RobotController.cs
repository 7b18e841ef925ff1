/*
 * Drives one robot. LateUpdate reads the input actions to move, turn and slow the body, aim the
 * turret and pin the arms. A hidden fakeTurret holds the aim, and the visible turret copies its
 * yaw with a small wobble. AttachArms and DetachArms pair with Attachable, which calls
 * DetachArmsFinished when its work ends. TryToPickUp and TryDisposeItemInHand hold at most one
 * Colectable for StoragePlace. The on flag, switched by Toggle, gates driving, turning, manual
 * aiming and Use.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotController : MonoBehaviour
{
    public Controls controls;
    public float acceleration;
    public float maxSpeed;
    public float rotationSpeed = 1f;
    public float turretRotationSpeed = 1f;
    /// <summary>
    /// Signed speed in units per second along the robot's forward axis; a negative value drives
    /// backwards.
    /// </summary>
    float currentSpeed = 1;
    public float naturalSlowdown = 0.99f;
    /// <summary>
    /// While false, driving, turning, manual turret aim and Use do nothing; Toggle also hides the
    /// search light and stops the particles.
    /// </summary>
    bool on = true;
    Vector3 forward;
    CharacterController controller;
    public bool globalRotation;
    public Transform turret;
    public Transform fakeTurret;
    public Animator _animator;
    public float detachDistance = 2;
    public GameObject searchLight;
    public List<ParticleSystem> particles;
    /// <summary>
    /// World positions that the arm bones are pinned to while attached, set by AttachArms.
    /// </summary>
    Vector3 leftArmPos;
    Vector3 rightArmPos;
    bool attached = false;
    public List<Transform> armBones;
    public Transform hand;

    Colectable itemInHand;
    public Inventar inventar;
    private AudioSource _source;
    public AudioSource thumpSource;
    public AudioSource crashSource;
    float minPitch = 1;
    public float maxPitch = 2;

    bool autoRotate = false;
    Attachable attachedTo;

    float startY;

    /// <summary>
    /// Controls are created here so that OnEnable, which Unity calls after Awake, finds them ready
    /// to enable.
    /// </summary>
    private void Awake() {
        forward = new Vector3(0, 0, 1);
        controls = new Controls();
        controller = GetComponent<CharacterController>();
        controls.Player.Use.performed += _ => Use();
        controls.Player.ResetView.performed += _ => ResetView();
        _source = GetComponent<AudioSource>();
        startY = turret.transform.position.y;
    }

    private void Use() {
        if(on)
        {
            _animator.SetBool("hit", false);
            _animator.SetTrigger("shoot");
        }
    }

    private void ResetView() {
        Debug.Log("reset");
        autoRotate = true;
    }

    private void LateUpdate() {
        float move = controls.Player.Move.ReadValue<float>();
        float rotate = controls.Player.Rotate.ReadValue<float>();
        // Without input, speeds under 0.01 snap to zero, since the per-frame decay below can leave
        // a small remainder on either side of zero.
        if(move != 0)
            Accelerate(move);
        else if(Mathf.Abs(currentSpeed) < 0.01f) currentSpeed = 0;
        if(rotate != 0)
            Rotate(rotate);
        controller.SimpleMove(transform.forward * currentSpeed);

        // Slowdown pulls speed toward zero each frame: with naturalSlowdown 0.99, speed loses
        // about 0.99 per second.
        if(currentSpeed > 0)
            currentSpeed -= naturalSlowdown * Time.deltaTime;
        if(currentSpeed < 0)
            currentSpeed += naturalSlowdown * Time.deltaTime;

        float rotateTurret = controls.Player.RotateTurret.ReadValue<float>();

        // The turret first takes the fakeTurret's rotation; the lines below overwrite it with the
        // wobble.
        Vector3 rot = fakeTurret.transform.rotation.eulerAngles;
        turret.transform.eulerAngles = rot;
    
        // The arm bones stay on their world points while the body moves, and moving farther than
        // detachDistance from the right arm point lets go.
        if(attached)
        {
            armBones[0].position = leftArmPos;
            armBones[1].position = rightArmPos;

            if(Vector3.Distance(transform.position, rightArmPos) > detachDistance)
            {
                DetachArms();
            }
        }
        // Engine pitch follows speed: at half of maxSpeed, with maxPitch 2, the pitch is 1.5.
        _source.pitch = Mathf.Lerp(minPitch, maxPitch, Mathf.Abs(currentSpeed)/maxSpeed);
        // Perlin noise adds a tilt of roughly 0 to 3 degrees on x and z, while the yaw comes from
        // fakeTurret.
        turret.transform.eulerAngles = new Vector3(Mathf.PerlinNoise(10 + Time.unscaledTime * 10, 0) * 3, fakeTurret.transform.eulerAngles.y, Mathf.PerlinNoise(5 + Time.unscaledTime * 10, 0) * 3);
        if(globalRotation)
            turret.transform.eulerAngles = transform.eulerAngles - turret.transform.eulerAngles;

        // After ResetView, the turret turns each frame toward local yaw 180 and stops within 1
        // degree of it. Above 180 it turns negative, otherwise positive, overriding the stick.
        if(autoRotate)
        {
            if(Mathf.Abs(180 - fakeTurret.localEulerAngles.y) < 1)
            {
                autoRotate = false;
                Debug.Log("end");
            }
            else
            {
                if(fakeTurret.localEulerAngles.y > 180)
                {
                    rotateTurret = -1;
                }
                else rotateTurret = 1;
                Debug.Log(rotateTurret);
            }
        }
        RotateTurret(rotateTurret);
    }

    private void OnControllerColliderHit(ControllerColliderHit hit) {
        // Hits on layers 6 or 7 stop the robot; the crash sounds play only above a quarter of
        // maxSpeed, for example above 2 when maxSpeed is 8.
        if(hit.transform.gameObject.layer == 6 || hit.transform.gameObject.layer == 7)
        {
            if(Mathf.Abs(currentSpeed) > maxSpeed/4)
            {
                crashSource.Play();
                thumpSource.Play();
                Debug.Log("hit");
            }
            currentSpeed = 0;
        }
    }

    public void Toggle()
    {
        on = !on;
        searchLight.SetActive(on);
        foreach(ParticleSystem particle in particles)
        {
            if(!on) particle.Stop();
            else particle.Play();
        }
    }

    void RotateTurret(float input){
        // Manual aim is ignored while attached, because the arm point sets the aim instead.
        if(input != 0 && on && !attached)
        {
            fakeTurret.Rotate(new Vector3(0, input * turretRotationSpeed * Time.deltaTime, 0));
        }

        if(attached)
        {
            // Aims along the line from the right arm point toward the robot.
            fakeTurret.rotation = Quaternion.LookRotation(transform.position - rightArmPos);
        }
    }

    void Accelerate(float input){
        if(on)
        {
            // Speed is clamped to plus or minus maxSpeed.
            currentSpeed += input * acceleration * Time.deltaTime;
            currentSpeed = Mathf.Clamp(currentSpeed, -maxSpeed, maxSpeed);
        }
    }

    void Rotate(float input){
        if(on)
        {
            transform.Rotate(new Vector3(0, input * rotationSpeed * Time.deltaTime, 0));
        }
    }

    private void OnEnable() {
        controls.Enable();
    }

    /// <summary>
    /// Releases the target, whose Detach then calls DetachArmsFinished here; the stop trigger is
    /// set twice and attached ends false either way.
    /// </summary>
    public void DetachArms(){
        _animator.SetTrigger("stop");
        attached = false;
        attachedTo.Detach();
    }

    /// <summary>
    /// Called by Attachable.Detach when the target's work ends; attachedTo is left as it is.
    /// </summary>
    public void DetachArmsFinished(){
        _animator.SetTrigger("stop");
        attached = false;
    }

    public void AttachArms(Attachable attachable){
        // The attached check runs before Attach, so a robot already holding something leaves the
        // new target unmarked.
        if(attached) return;
        // A locked target refuses and the robot stays free.
        if(!attachable.Attach(this)) return;
        attached = true;
        attachedTo = attachable;

        // The right arm goes to the target raised by its heightOffset. The left arm lands within
        // 0.3 units of that point in the horizontal plane, because the random unit-sphere point
        // has its y dropped.
        rightArmPos = attachable.transform.position + new Vector3(0, attachable.heightOffset, 0);
        Vector3 insideSphere = Random.insideUnitSphere;
        insideSphere.y = 0;
        leftArmPos = attachable.transform.position + insideSphere * 0.3f + new Vector3(0, attachable.heightOffset, 0);
        _animator.SetBool("hit", true);
    }

    private void OnDisable() {
        controls.Disable();
    }

    public bool TryToPickUp(Colectable item)
    {
        // Only one item is held at a time; a second pickup returns false and the item stays
        // uncollected.
        if(itemInHand != null) return false;
        else
        {
            itemInHand = item;
            inventar.SwitchItemInInvectory(item.meshType);
            // The item is parented to the hand and moved to its origin, so it travels with the
            // robot.
            item.gameObject.transform.parent = hand;
            item.transform.localPosition = Vector3.zero;
            return true;
        }
    }

    public Colectable TryDisposeItemInHand()
    {
        if(itemInHand == null) return null;

        // Resets the inventory display; the caller takes the returned item, and StoragePlace
        // destroys it.
        inventar.SwitchItemInInvectory(attachableType.none);
        Colectable disposedItem = itemInHand;
        itemInHand = null;
        return disposedItem;
    }
}
