/*
 * Orbits the camera around a target. Mouse input accumulates yaw and a pitch clamped to -10 to 75
 * degrees each frame. After movement runs, the camera is placed 7.5 units behind the target along
 * that rotation and aimed at it.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public float distance = 7.5f;
    public Transform lookAt;
    public Transform camTransform;
    float currentX = 0.0f;
    float currentY = 0.0f;
    const float Y_ANGLE_MIN = -10.0f;
    const float Y_ANGLE_MAX = 75.0f;

    void Start()
    {
        camTransform = transform;
    }

    // Update is called once per frame

    void Update()
    {
        currentX += Input.GetAxis("Mouse X");
        currentY -= Input.GetAxis("Mouse Y");
        currentY = Mathf.Clamp(currentY, Y_ANGLE_MIN, Y_ANGLE_MAX);
    }

    void LateUpdate()
    {
        Vector3 dir = new Vector3(0, 0, -distance);
        Quaternion rotation = Quaternion.Euler(currentY, currentX, 0);
        camTransform.position = lookAt.position + rotation * dir;
        camTransform.LookAt(lookAt.position);
    }
}
