/*
 * Orbits the camera around the player from look input, clamping the vertical angle to ±89 degrees
 * and keeping the camera from dropping below the player's height. The camera looks at the player
 * plus offset. The player is turned to the camera's yaw unless RopeClimb or WallClimb is holding
 * its rotation.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class OrbitCam : MonoBehaviour
{
    public Transform cam;
    public Vector3 offset;
    public float distance = 5.0f;
    public float sensitivity = 10;
    private Vector2 orbitAngle = new Vector2(0f, -20);
    private Vector2 lookInput = Vector2.zero;
    private RopeClimb ropeClimb;
    private WallClimb wallClimb;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        ropeClimb = GetComponent<RopeClimb>();
        wallClimb = GetComponent<WallClimb>();
    }


    void Update()
    {
        orbitAngle += lookInput * sensitivity * Time.deltaTime;
        orbitAngle.y = Mathf.Clamp(orbitAngle.y, -89, 89);


        // A zero orbit places the camera straight behind the focus point at distance, because
        // target is subtracted from that point.
        Vector3 target = Quaternion.Euler(-orbitAngle.y, orbitAngle.x, 0f) * Vector3.forward * distance;


        cam.position = transform.position + offset - target;
        if (cam.position.y < transform.position.y)
        {
            cam.position = new Vector3(cam.position.x,
            transform.position.y, cam.position.z);
        }
        cam.LookAt(transform.position + offset);

        Vector3 cameraRotation = Quaternion.LookRotation(transform.position - cam.position).eulerAngles;
        cameraRotation.x = 0;
        cameraRotation.z = 0;

        if (!ropeClimb.isAttached && !wallClimb.isHooked) {
            transform.rotation = Quaternion.Euler(cameraRotation);
        }



    }



    private void OnLook(InputValue value) {
        lookInput = value.Get <Vector2>();
    }


}
