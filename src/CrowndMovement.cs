/*
 * Moves a crowd character along a NavMesh through a looping list of waypoints and sends it fleeing
 * once the player comes within 12 units. Update steps to the next waypoint within 5 units and
 * keeps the agent's destination on it, while a self-repeating check every 1.5 seconds, started in
 * Start, sets runAway and retargets the agent.
 */
using UnityEngine;
using UnityEngine.AI;

public class CrowndMovement : MonoBehaviour {

    public Transform[] wayPoints;
    public Animator anim;
    public int wayPointIndex;
    float distance;
    NavMeshAgent navAgent;


    [SerializeField]
    Transform playerTransform;

    [SerializeField]
    bool runAway;
    [SerializeField]
    Transform runAwayPosition;
    [SerializeField]
    Transform wayPoint;
    // Use this for initialization
    void Start() {
        anim = GetComponent<Animator>();
        navAgent = GetComponent<NavMeshAgent>();
        wayPoint = wayPoints[wayPointIndex];
        // DistanceFromPlayer reschedules itself, so this one call starts a repeating check.
        Invoke("DistanceFromPlayer", 1.5f);
    }

    // Update is called once per frame
    void Update() {

        if (!wayPoint) {
            return;
        }
        if (wayPoints.Length > wayPointIndex && !runAway) {
            distance = Vector3.Distance(transform.position, wayPoint.position);
            anim.SetBool("walking", true);
            anim.SetBool("idle", false);

        }
        // Once runAway is set, distance stops updating and this branch does nothing.
        if (distance < 5) {

            if (!runAway) {

                if (wayPoints.Length > wayPointIndex + 1) {
                    wayPointIndex += 1;
                    anim.SetBool("walking", true);
                    anim.SetBool("idle", false);

                }
                else {
                    anim.SetBool("idle", true);
                    anim.SetBool("walking", false);
                    // With 3 waypoints, index 2 wraps to 0.
                    wayPointIndex = 0;
                }
                wayPoint = wayPoints[wayPointIndex];
            }

        }
        if (wayPoints.Length > wayPointIndex) {
            navAgent.destination = wayPoint.position;

        }
    }


    void DistanceFromPlayer() {
        if (!playerTransform) {
            // Found by tag on the first check, then cached.
            playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        }
        float dist = Vector3.Distance(playerTransform.position, transform.position);
        if (dist <= 12f) {
            runAway = true;

            DistantWaypoint();

        }
        Invoke("DistanceFromPlayer", 1.5f);
    }

    void DistantWaypoint() {
        foreach (Transform go in wayPoints) {
            float d = Vector3.Distance(playerTransform.position, go.position);
            // Takes the first waypoint in array order that is at least 50 units from the player;
            // if none qualifies, the target and speed stay unchanged.
            if (d >= 50f) {
                wayPoint = go;
                anim.SetBool("runing", true);
                anim.SetBool("walking", false);
                anim.SetBool("idle", false);
                navAgent.speed = 12f;
                break;
            }
        }
    }
}
