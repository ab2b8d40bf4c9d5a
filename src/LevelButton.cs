/*
 * Button that starts its assigned level through the LevelManager when pressed; GenerateButton sets
 * levelNum.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	public LevelManager lvlMgr;
	public int levelNum;

	// Use this for initialization
	void Start () 
	{

	}

	public void setLevel()
	{
		lvlMgr.startLevel (levelNum);
	}

}
