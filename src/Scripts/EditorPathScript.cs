using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Script attach on each LevelPath: its child waypoints make the path
/// </summary>
public class EditorPathScript : MonoBehaviour {

	/*
     * paths: the waypoints of the path in order
     */
	public List<Transform> paths;

	private void Awake()
	{
		paths = new List<Transform>();
		foreach (Transform path in transform)
		{
			paths.Add(path); //every child is a waypoint
		}
	}
}
