/*
 * Restarts the level number PaperManager currently holds by passing it back to
 * LevelManager.startLevel.
 */
using UnityEngine;

public class ReplayLevel : MonoBehaviour {
	public LevelManager lvlManager;

	public void replayLevel()
	{
		lvlManager.startLevel (lvlManager.manager.level);

	}
}
