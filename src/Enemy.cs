/*
 * Chases the player. A line is drawn from this object to the player, and it is shown, with the
 * object moving toward the player, only while the player is within 10 units.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private float distance = 10.0f;
    private float speed = 4.5f;
    LineRenderer lineRenderer;
    public GameObject playerController;

    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        target = null;
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The line's endpoints are updated every frame, even while the line is hidden.
        Rendering();
        if(Vector3.Distance(transform.position, playerController.transform.position) < distance)
        {
            lineRenderer.enabled = true;
            transform.LookAt(playerController.transform);
            // Moves 4.5 units per second along the facing that LookAt has just set.
            transform.position += transform.forward * speed * Time.deltaTime;
        } else
        {
            lineRenderer.enabled = false;
        }
    }

    public void Rendering()
    {
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, playerController.transform.position);
        lineRenderer.SetWidth(.1f, .1f);
    }
}
