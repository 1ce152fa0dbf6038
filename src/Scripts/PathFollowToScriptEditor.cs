using UnityEngine;
using System;


/// <summary>
/// Script used to control the waypoint following based on certain algo
/// </summary>
public class PathFollowToScriptEditor : MonoBehaviour
{

    /*
 * mode: the variable used to switch between random mode and line mode
 * pathtoFollow: contained the EditorPathScript where waypoints container is attached
 * currentwaypointId: variable used to store the current waypoint
 * speed: the speed of enemy car
 * rotation speed: the rotation speed of enemy car
 * reachdistance: the distance covered between waypoints (Minimum distance should be .2 or grater than that)
 */
    public Mode mode;
    public EditorPathScript pathtofollow;
    public int currentwaypointid = 0;
    public float speed = 5.0f;
    public float rotationspeed = 1f;
    /// <summary>
    /// A waypoint counts as reached inside this radius, measured before this frame's move.
    /// </summary>
    public float reachdistance = 5f;
    //This enum class is used to switch between random mode and line mode
    public enum Mode { Random = 0, Line = 1 }

    // Update is called once per frame
    private void Update()
    {
        // frameCount is global, so every instance forces a collection on the same frame, once
        // every 60 frames.
        if (Time.frameCount % 60 == 0)
        {
            //this method is used for garbage collecion
            GC.Collect();
        }

        //the car has already stopped at the last waypoint
        if (currentwaypointid >= pathtofollow.paths.Count) return;

        //calculating the distance between the current waypoints and enemy car
        float distance = Vector3.Distance(pathtofollow.paths[currentwaypointid].position, transform.position);

        //moveging the enemy car in forware direction
        transform.Translate(0.0f, 0.0f, speed * Time.deltaTime);

        //rotating the enemy car based on following waypoints
        Quaternion targetRotation = Quaternion.LookRotation(pathtofollow.paths[currentwaypointid].position - transform.position);

        //looking at the next way points for rotation
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationspeed);

        //checking reachdistance 
        if (distance <= reachdistance)
        {
            //mode is Random change the current waypoint through random method
            if (Mode.Random == mode)
            {
                // Random mode may pick the same waypoint again and never stops.
                currentwaypointid = UnityEngine.Random.Range(0, pathtofollow.paths.Count);
            }
            //mode is line follow the waypoints in sequentially order
            else if (Mode.Line == mode)
            {
                // Reaching the last waypoint sets speed to 0 and leaves the index equal to Count,
                // so the early return keeps the car still from then on.
                currentwaypointid++;

                //stop the car in last way point
                if (currentwaypointid == pathtofollow.paths.Count) speed = 0;

            }
        }

    }


}
