/*
 * Each frame, shows the launch prompt only while the object tagged Spaceship reports that it can
 * take off.
 */
using UnityEngine;
using TMPro;

public class GameController : MonoBehaviour
{
    private GameObject spaceship;

    public TextMeshProUGUI launchText;

    void Awake()
    {
        // The spaceship is looked up once, and the prompt stays hidden until the first Update.
        spaceship = GameObject.FindGameObjectWithTag("Spaceship");
        launchText.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (spaceship.GetComponent<Spaceship>().canTakeOff())
        {
            launchText.enabled = true;
        }
        else
        {
            launchText.enabled = false;
        }
    }
}
