using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Script attach on every car: follows the car's progress over the waypoints of the level's WrongWayPath
/// </summary>
public class CarsProperty : MonoBehaviour {

	/*
     * Starts: set when the countdown ends
     * AICar: false for the player's car
     * CarIndex: index of the car in RankManager (the player at MaxAICar)
     * CarName: written on the GameOverMenu when the car finishes
     * waypointContainer: the level's WrongWayPath
     * waypoints: its child waypoints in order
     * currentWaypoint: the next waypoint to pass
     */
	public bool Starts;
	public bool AICar;
	public int CarIndex;
	public string CarName;
	public GameObject waypointContainer;
	public List<Transform> waypoints;
	public int currentWaypoint;

	/// <summary>
    /// This method reads the waypoints of the waypointContainer
    /// </summary>
	public void GetWaypoints()
	{
		waypoints = new List<Transform>();
		foreach (Transform waypoint in waypointContainer.transform)
		{
			waypoints.Add(waypoint);
		}
	}

	private void Update()
	{
		if (!Starts || currentWaypoint == waypoints.Count) return;

		//a waypoint is passed once the car is beyond it along the track
		while (currentWaypoint < waypoints.Count && Passed(currentWaypoint))
		{
			currentWaypoint++;
			if (AICar) RankManager.RMInstance.currentWaypoints[CarIndex] = currentWaypoint;
		}

		//the last waypoint is the finish
		if (currentWaypoint == waypoints.Count)
		{
			GameManager.GMInstance.StoreName(CarName);
			if (!AICar) GameManager.GMInstance.GameOver(GameManager.GMInstance.Counter);
			return;
		}

		//the player's car heading away from its next waypoint goes the wrong way
		if (!AICar)
		{
			GameManager.GMInstance.WrongWayIndicator.SetActive(Vector3.Dot(transform.forward, waypoints[currentWaypoint].position - transform.position) < 0);
		}
	}

	private bool Passed(int i)
	{
		Vector3 along = i == 0 ? waypoints[1].position - waypoints[0].position : waypoints[i].position - waypoints[i - 1].position;
		return Vector3.Dot(transform.position - waypoints[i].position, along) >= 0;
	}
}
