using UnityEngine;
using UnityEngine.UI;

public class ReplayLevel : MonoBehaviour {
	public LevelManager lvlManager;

	public void replayLevel()
	{
		lvlManager.startLevel (lvlManager.manager.level);

	}
}
