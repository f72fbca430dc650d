/*
 * Moves a CharacterController with forward and back input and turning, and applies gravity and
 * single and double jumps while setting the animator's AnimationPar value. Trigger contacts handle
 * damage, health pickups and timed speed and jump boosts. Health starts at 1, is capped at 5 for
 * pickups and is mirrored to a HealthBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 7.5f;
    public float gravity = 20.0f;
    public float turnSpeed = 150.0f;
    private Vector3 moveDirection = Vector3.zero;
    private float jumpForce = 7.5f;
    private float jumpForceMultipler = 0.75f;
    private int health = 1;
    private readonly int MAX_HEALTH = 5;

    private Animator anim;
    private CharacterController controller;

    private bool canDoubleJump;

    public HealthBar healthBar;

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
        anim = gameObject.GetComponentInChildren<Animator>();
        healthBar.setMaxHealth(MAX_HEALTH);

    }

    private void takeDamage()
    {
        health--;
        healthBar.setHealth(health);
        // The bar is updated before the player object is destroyed at zero.
        if(health <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void updateHealth()
    {
        healthBar.setHealth(health);
    }

    IEnumerator IncreaseSpeed()
    {
        // The boost adds and later subtracts a fixed amount, so overlapping boosts stack and each
        // removes only its own 12.5 after 15 seconds.
        speed += 12.5f;
        yield return new WaitForSeconds(15);
        Debug.Log("Speed back to normal");
        speed -= 12.5f;
    }

    IEnumerator IncreaseJump()
    {
        // Jump boosts follow the same pattern: +20 for 20 seconds, stacking.
        jumpForce += 20.0f;
        yield return new WaitForSeconds(20);
        Debug.Log("Jump force back to normal");
        jumpForce -= 20.0f;
    }

    void IncreaseHealth()
    {
        health += 1;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "CubeItem")
        {
            Debug.Log("Enemy attacking");
            takeDamage();
        }
        if (other.gameObject.tag == "Spaceship")
        {
            Debug.Log("Player touching spaceship");
        }
        if (other.gameObject.tag == "Health")
        {
            // The pickup is used up only below the cap, so at 5 health it stays active.
            if(health < MAX_HEALTH)
            {
                other.gameObject.SetActive(false);
                IncreaseHealth();
                updateHealth();
                Debug.Log(string.Format("Health increased: {0}", health));
            } else
            {
                Debug.Log("Astronaut at MAX health");
            }
        }
        if (other.gameObject.tag == "Speed")
        {
            other.gameObject.SetActive(false);
            // This logs the speed from before the boost starts.
            Debug.Log(string.Format("Speed increased: {0}", speed));
            StartCoroutine(IncreaseSpeed());
        }
        if (other.gameObject.tag == "Jump")
        {
            other.gameObject.SetActive(false);
            Debug.Log(string.Format("Jump force increased: {0}", jumpForce));
            StartCoroutine(IncreaseJump());
        }
    }

    void Update()
    {
        if(controller.isGrounded)
        {
            canDoubleJump = true;
            // Horizontal velocity is recomputed only on the ground, so in the air the last
            // grounded direction and speed carry over.
            moveDirection = new Vector3(0, 0, Input.GetAxis("Vertical"));
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            if (Input.GetKeyDown("space"))
            {
                // Gravity then reduces this upward velocity. With 7.5 and gravity 20, the jump
                // peaks after about 0.375 seconds.
                moveDirection.y = jumpForce;
                anim.SetInteger("AnimationPar", 2);
            }
        } else
        {
            if(canDoubleJump && Input.GetKeyDown("space"))
            {
                anim.SetInteger("AnimationPar", 2);
                // One mid-air jump at 75% force, for example 5.625 without a boost. Touching the
                // ground re-enables it.
                moveDirection.y = jumpForce * jumpForceMultipler;
                canDoubleJump = false;
            }
        }

        // AnimationPar is 2 on a jump, 1 while w or s is held, and 0 on release or with no key
        // pressed. Later checks override earlier ones within a frame.
        if (Input.GetKey("w"))
        {
            anim.SetInteger("AnimationPar", 1);
        }
        if (Input.GetKey("s"))
        {
            anim.SetInteger("AnimationPar", 1);
        }
        if (Input.GetKeyUp("w"))
        {
            anim.SetInteger("AnimationPar", 0);
        }
        if (Input.GetKeyUp("s"))
        {
            anim.SetInteger("AnimationPar", 0);
        }
        if (!Input.anyKey)
        {
            anim.SetInteger("AnimationPar", 0);
        }
        if (Input.GetKeyUp("space"))
        {
            anim.SetInteger("AnimationPar", 0);
        }

        float turn = Input.GetAxis("Horizontal");
        transform.Rotate(0, turn * turnSpeed * Time.deltaTime, 0);

        // Gravity is applied every frame, including grounded frames where y was just reset.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }
}
