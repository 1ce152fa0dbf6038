using System;
using UnityEngine;
/// <summary>
/// Script attach on levelManager
/// </summary>
public class LevelManager : MonoBehaviour {
	
	/*
     * LMInstance: LevelManager instance
     * LevelDetail: Contains all required detail for levels such as CarInstantiatePoint and ,pathfollow etc.
     */
	
	public static LevelManager LMinstance;
	public LevelProperty[] LevelDetail;
	
	private void Awake()
	{
		LMinstance = this; //Set current object as LevelManager instance
	}
	
	/// <summary>
    /// This method activates the level selected in PlayerPrefs
    /// </summary>
    public void LevelSetup()
    {
      LevelDetail[PlayerPrefs.GetInt("Level")].Level.SetActive(true); //activated current level using PlayerPrefs
    }
}


[Serializable]
public class LevelProperty
{
    /*
     * Level: Contains level prefab 
     * CarInstaPoint: Contains CarInstantiatePoint
     * LevelPath: Contain different paths for enemyCar
     * WrongWayPath: Contain wrongway waypoints
     */
    public GameObject Level;
    public GameObject[] CarInstaPoint;
    public GameObject[] LevelPath;
    public GameObject WrongWayPath;

}
