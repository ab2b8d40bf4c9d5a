/*
 * Holds level prefabs and their target scores, both indexed by level minus one, and the highest
 * unlocked level. startLevel swaps in a new level instance, configures PaperManager, hides the
 * listed objects, and turns play on 0.2 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	public List<GameObject> levelList = new List<GameObject>();
	public List<int> targetList = new List<int>();
	public List<GameObject> objToDelete = new List<GameObject>();
	public int lastLevel;
	[HideInInspector]
	public PaperManager manager;

	[HideInInspector]
	public GameObject currentLevel;


	// Use this for initialization
	void Start ()
	{
		manager = this.GetComponent<PaperManager> ();

		// Keeps the larger of the inspector value and the saved one: an inspector value of 3 with
		// a saved 7 gives 7.
		if (PlayerPrefs.GetInt ("lastLevel") > lastLevel)
		{
			lastLevel = PlayerPrefs.GetInt ("lastLevel");
		}

	}

	// Update is called once per frame
	void Update ()
	{


	}

	public void startGame()
	{
		manager.isGame = true;
	}

	public void startLevel(int lvl)
	{

		if(currentLevel){
			Destroy(currentLevel);
		}

		// A positive lvl picks that level; otherwise the manager's current level is rebuilt, and a
		// level past the list's end reloads the TheGame scene.
		if (lvl > 0) {
			if (manager.tuto)
			{
				manager.tuto.SetActive (true);
			}
			currentLevel = (GameObject)Instantiate (levelList [lvl - 1]);
			manager.targetScore = targetList [lvl - 1];
			manager.level = lvl;
			manager.startLevel ();
			// isGame is set by the delayed startGame rather than here.
			Invoke ("startGame", 0.2f);
		}
		else if (manager.level <= levelList.Count && levelList [manager.level - 1]) {
			currentLevel = (GameObject)Instantiate (levelList [manager.level - 1]);
			manager.targetScore = targetList [manager.level - 1];
			manager.startLevel ();
			Invoke ("startGame", 0.2f);
		} else
			Application.LoadLevel ("TheGame");
		for (int i =0 ; i < objToDelete.Count; i++)
		{
			if (objToDelete [i])
				objToDelete [i].SetActive (false);

		}
	
	}
}
