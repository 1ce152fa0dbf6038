using System;
using UnityEngine;
/// <summary>
/// Script attach on CarManager
/// </summary>
public class CarManager : MonoBehaviour {

	/*
     * Instance: CarManager instance
     * CarPropertys: the player's cars, in the order of the MenuCars
     * AICarProperty: the enemy cars
     */

	public static CarManager Instance;
	public CarProperty[] CarPropertys;
	public CarProperty[] AICarProperty;

	private void Awake()
	{
		Instance = this; //Set current object as CarManager instance
	}
}


[Serializable]
public class CarProperty
{
    /*
     * Car: Contains car prefab
     * CarName: name shown on the GameOverMenu
     * CarNumber: index of the car + 1
     * Speed: speed of the enemy car on each level
     */
    public GameObject Car;
    public string CarName;
    public int CarNumber;
    public float[] Speed;

}
