using UnityEngine;
/// <summary>
/// Script attach on RankManager: ranks the player's car against the AI cars
/// </summary>
public class RankManager : MonoBehaviour {

	/*
     * RMInstance: RankManager instance
     * indexnumber: every car, the player's at the end
     * currentWaypoints: the next waypoint of each AI car
     */
	public static RankManager RMInstance;
	public GameObject[] indexnumber;
	public int[] currentWaypoints;
	private CarsProperty player;

	private void Awake()
	{
		RMInstance = this; //Set current object as RankManager instance
	}

	/// <summary>
    /// This method is called once the cars exist
    /// </summary>
	public void Setup()
	{
		player = indexnumber[indexnumber.Length - 1].GetComponent<CarsProperty>();
	}

	private void Update()
	{
		if (!player) return;

		//a car is ahead with more waypoints passed, or as many and nearer to the player's next waypoint
		Vector3 next = player.waypoints[System.Math.Min(player.currentWaypoint, player.waypoints.Count - 1)].position;
		float playerDistance = Vector3.Distance(player.transform.position, next);
		int rank = 1;
		for (int i = 0; i < currentWaypoints.Length; i++)
		{
			if (currentWaypoints[i] > player.currentWaypoint || (currentWaypoints[i] == player.currentWaypoint && Vector3.Distance(indexnumber[i].transform.position, next) < playerDistance))
			{
				rank++;
			}
		}
		GameManager.GMInstance.RankSetter(rank);
	}
}
