/*
 * Plays an intro camera flight through a list of waypoint transforms, with the player's orbit
 * camera, movement and one UI object switched off for its length. Start stores each consecutive
 * pair of points along with its distance and the summed path length. WaitAtStart then parks the
 * camera on the first point for a delay before CameraLerp runs. A segment's duration is its share
 * of timeToSlerp in proportion to its length, and the camera is blended between the current
 * segment and the next. When the flight ends, the disabled components and UI are turned back on.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CameraSLERP : MonoBehaviour
{
    [SerializeField] private Transform cam;
    [SerializeField] private float timeToWaitAtStart = 2f;
    [SerializeField] private float timeToSlerp = 10f;
    private OrbitCam orbitCam;
    private Movement movement;
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject UIToDisable;
    [SerializeField] private List<Transform> points;
    
    /// <summary>
    /// Per-segment data: index i holds the pair from points[i] to points[i+1], and all three lists
    /// stay the same length.
    /// </summary>
    private List<float> distanceBetweenPoints = new List<float>();
    private List<Vector3[]> positions = new List<Vector3[]>();
    private List<Quaternion[]> rotations = new List<Quaternion[]>();
    private float totalDistance;

    // Start is called before the first frame update
    void Start()
    {
        if (player!=null) {
            orbitCam = player.GetComponent<OrbitCam>();
            movement = player.GetComponent<Movement>();
        }
        if (orbitCam != null) {
            orbitCam.enabled = false;
        }
        if (movement != null) {
            movement.enabled=false;
        }
        if (UIToDisable != null) {
            UIToDisable.SetActive(false);
        }

        for (int i = 1; i < points.Count; i++)
        {
            var dist = Vector3.Distance(points[i - 1].position, points[i].position);
            distanceBetweenPoints.Add(dist);
            Vector3[] pos = new Vector3[] { points[i - 1].position, points[i].position };
            positions.Add(pos);
            Quaternion[] rot = new Quaternion[] { points[i - 1].rotation, points[i].rotation };
            rotations.Add(rot);
            totalDistance += dist;
            
        }
        StartCoroutine(WaitAtStart());
    }

    IEnumerator CameraLerp() {

        for (int i = 0; i < positions.Count - 1; i++) {
            float progress=0f;
            // Segment duration scales with its share of the path. For example, a segment of 4 out
            // of 20 total with timeToSlerp 10 lasts 2 seconds.
            var end = (timeToSlerp*(distanceBetweenPoints[i]/totalDistance));
            var start=Time.time;
            while(progress <= 1) {
                progress=(Time.time-start)/end;
                cam.rotation=Quaternion.Slerp(Quaternion.Lerp(rotations[i][0],rotations[i][1],progress),Quaternion.Lerp(rotations[i+1][0],rotations[i+1][1],progress),progress);
                cam.position = 
                Vector3.Slerp(Vector3.Lerp(positions[i][0],positions[i][1],progress),Vector3.Lerp(positions[i+1][0],positions[i+1][1],progress),progress);
                
                yield return null;
            }
        }

        if (orbitCam != null)
        {
            orbitCam.enabled = true;
        }
        if (movement != null)
        {
            movement.enabled = true;
        }
        if (UIToDisable != null)
        {
            UIToDisable.SetActive(true);
        }
    }

    IEnumerator WaitAtStart() {
        cam.position=points[0].position;
        cam.rotation=points[0].rotation;
        yield return new WaitForSeconds(timeToWaitAtStart);
        StartCoroutine(CameraLerp());


    }
}
