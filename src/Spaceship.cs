/*
 * Tracks whether the player is in contact with the ship, through collisions or triggers. While
 * contact holds, it pushes the rigidbody upward each frame the f key is held. GameController polls
 * canTakeOff to show its prompt.
 */
using UnityEngine;

public class Spaceship : MonoBehaviour
{
    bool takeOff;

    public float speed;

    Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
       rb = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        if (takeOff && Input.GetKey("f"))
        {
            Vector3 dir = new Vector3(0, 1, 0);
            rb.AddForce(dir * speed * Time.deltaTime);
            Debug.Log("Blast-Off");
        }
    }

    public bool canTakeOff()
    {
        return takeOff;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("Spaceship touching player");
            // The collision and trigger handlers share one flag, so ending either contact clears
            // it even if the other contact remains.
            takeOff = true;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Debug.Log("Spaceship is empty");
            takeOff = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("Spaceship touching player");
            takeOff = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("Spaceship is empty");
            takeOff = false;
        }
    }
}
