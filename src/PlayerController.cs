using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Scripts.Common;

/// <summary>
/// Moves the player by rigidbody, plays alternating footsteps and toggles crouch.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Tooltip("The speed the player moves at")]
    public float walkSpeed;
    [Tooltip("The sounds to pick from for a left footstep")]
    public List<AudioClip> walkSoundsLeft;
    [Tooltip("The sounds to pick from for a right footstep")]
    public List<AudioClip> walkSoundsRight;

    private Rigidbody rb;
    private Vector3 moveDirection;
    private CapsuleCollider col;
    private AudioSource footstepSource;
    private float nextFootstep = 0;
    private bool footstep = true;
    private bool isCrouching = false;
    private System.Random random;

    private void Awake() {
        // caches reference to necessary components
        rb = GetComponent<Rigidbody>();
        col = GetComponent<CapsuleCollider>();
        footstepSource = GetComponent<AudioSource>();
        // create new random object
        random = new System.Random();
    }

    private void Update() {                                    
        // sets local horizontal and vertical move axis to zero
        float horizontal = 0;
        float vertical = 0;

        // tests to see if either direction of movement is valid
        if (CanMove(transform.right * Input.GetAxisRaw("Horizontal"))) {
            // Each axis is zeroed on its own when blocked, so the player can slide along a wall on
            // the free axis.
            horizontal = Input.GetAxisRaw("Horizontal");
        }
        if (CanMove(transform.forward * Input.GetAxisRaw("Vertical"))) {
            vertical = Input.GetAxisRaw("Vertical");
        }
        // normalises the move vector and applies it to the player
        moveDirection = (horizontal * transform.right + vertical * transform.forward).normalized;

        // Footsteps follow fixed keys, not the move vector, so they still play while walking into
        // a wall.
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D)
        || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow)) {
            // start the footstep timer
            nextFootstep -= Time.deltaTime;

            // time to play footstep
            if (nextFootstep <= 0) {
                // if left footstep
                // chooses an appropriate audio clip based on current footstep and plays it                
                var fs = (footstep) ? walkSoundsLeft : walkSoundsRight;
                // Both clip lists must be non-empty, or indexing throws.
                footstepSource.clip = fs[random.Next(0, fs.Count)];
                footstepSource.Play();

                // wait for next step
                float delayNext = RandomFloat.NextFloat(0.5f, 0.7f);

                // reset timer
                nextFootstep += delayNext;

                // switch footsteps
                footstep = !footstep;                
            }
        }
    
        if (Input.GetKeyDown(KeyCode.C)) {
            Crouch();
        }
    }

    void FixedUpdate() {
        // Movement runs in FixedUpdate because it sets rigidbody velocity; input is read in
        // Update.
        Move();
    }

    // perform the move operation
    private void Move() {
        // check the previous rb velocity
        Vector3 currentYVelocity = new Vector3(0, rb.velocity.y, 0);
        // set the new rb velocity
        rb.velocity = moveDirection * walkSpeed * Time.deltaTime;
        // add the previous rigidbody velocity back
        rb.velocity += currentYVelocity;
    }

    // check if the given movement vector is clear
    private bool CanMove(Vector3 dir) {
        // bottom and top of the capsule collider are both hemispheres, we're gonna let the raycast collide with them
        // center is the sheet between the hemispheres. 
        // halfHeight is the height of the centre sheet
        float halfHeight = (col.height / 2) - col.radius;

        // get the center of the top hemisphere
        Vector3 top = transform.position + col.center + Vector3.up * halfHeight; 
        // get the center of the bottom hemisphere
        Vector3 bot = transform.position + col.center - Vector3.up * halfHeight;
        // get the radius of the top and bottom hemispheres (should be same)                                                                                        
        float radius = col.radius * 0.95f;
        // distance of the collider cast
        float dist = 0.35f;

        // does a capsule cast with the top and bot positions, in the direction specified
        foreach (RaycastHit hit in Physics.CapsuleCastAll(top, bot, radius, dir, dist)) {
            // if the player is about to hit a wall, return false so movement is not valid
            if (hit.transform.tag == "Wall") {
                return false;
            }
        }
        // return true if the move direction is clear
        return true;
    }
    
    // toggles crouching, only standing up if there is room above the player
    private void Crouch() {
        // Crouch shrinks the capsule to height 1 centred 0.5 lower, keeping x and z.
        Vector3 crouchDir = new Vector3(col.center.x, -0.5f, col.center.z);
        Vector3 standDir = new Vector3(col.center.x, 0f, col.center.z);
        
        if (!isCrouching) {
            col.center = crouchDir;
            col.height = 1f;
            isCrouching = true;
        } else {
            // Standing waits until nothing is within 1 unit above the player position, so crouch
            // stays on under low ceilings.
            if (!Physics.Raycast(transform.position, Vector3.up, 1f)) {
                col.center = standDir;
                col.height = 2f; 
                isCrouching = false; 
            }
        }
    }
}
