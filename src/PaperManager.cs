/*
 * Holds round state: score against target, a sixty-second timer, the level and ad pacing.
 * startLevel resets a round, Update feeds updateScore each frame while isGame is set, and
 * checkNextLevel ends the round once, since clearing isGame stops those updates. The timer only
 * runs after canCount is set by the first throw.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PaperManager : MonoBehaviour 
{

	[HideInInspector]
	public AudioSource audio;

	public bool isGame;
	public bool callOver;
	public bool isWin;
	public bool dontFollowX;
	public bool canCount;

	public int score;
	public int level;
	public int targetScore;

	public Text scoreUI;
	public Text targetScoreUI;
	public Text timerUI;
	public Text levelUI;
	public Text textPopUpTargetText;

	float chrono;
	public float timer;

	public GameObject nextLevelObj;
	public GameObject levelSelecObj;
	public GameObject menuButObj;
	public GameObject overObj;
	public GameObject tuto;
	public GameObject inGameObj;
	public GameObject textPopUpObj;

	public List<AudioClip> hitSoundList = new List<AudioClip>();

	public AudioClip wohoo;
	public AudioClip boo;
	public AudioClip swoosh;
	public Color scoreColor;

	public BGRand background;

	/// <summary>
	/// Counts wins since the last ad; a loss also resets it.
	/// </summary>
	public int countForAds;

	void Start () 
	{
		audio = GetComponent<AudioSource>();
		scoreColor = scoreUI.color;
	}

	void Update () 
	{
		if(isGame)
		{			
			// While the tutorial object exists the score and timer stay frozen; the first tap
			// removes it.
			if(tuto)
			{
				if(Input.GetMouseButtonDown(0))
				{
					Destroy(tuto);
				}
			}
			else
			{
				updateScore();
				if(canCount)
				{
					timer -= Time.deltaTime;
				}
			}
		}

		if(callOver)
		{
			callIsOver();
		}
	}

	public void checkNextLevel()
	{
		inGameObj.SetActive(false);
		if(isWin)
		{
			nextLevelObj.SetActive(true);
			level++;

			// GetInt gives 0 when no level is saved, so the first win stores one; lastLevel only
			// ever moves up to the highest level reached.
			if(PlayerPrefs.GetInt("lastLevel") < level)
			{
				PlayerPrefs.SetInt("lastLevel",level);
				print("new level reached : "+level);
			}
			else
			{
				print(level + " is less than "+PlayerPrefs.GetInt("lastLevel"));
			}

			audio.PlayOneShot(wohoo);

			countForAds ++;
			// Example: with countForAds at 2, a third win lifts it to 3, shows an ad and sets it
			// back to 0.
			if(countForAds >= 3)
			{
				GetComponent<AdsCaller>().ShowChartBoost();
				countForAds = 0;
			}
		}
		else
		{
			GetComponent<AdsCaller>().ShowChartBoost();
			countForAds = 0;
			overObj.SetActive(true);
			audio.PlayOneShot(boo);
		}
		isGame = false;
	}

	public void updateScore()
	{
		// Reaching the target marks the win at once, but the round still lasts until the timer
		// runs out.
		if(score >= targetScore)
		{
			scoreUI.color = targetScoreUI.color;
			isWin = true;
		}
		scoreUI.text = score+string.Empty;

		if(canCount && timer <= 0)
		{
			checkNextLevel();
		}
		// The cast truncates toward zero, so 59.7 shows 59 and -0.3 shows 0.
		timerUI.text = ((int)timer)+string.Empty;

	}

	public void startLevel()
	{
		score = 0;
		targetScoreUI.text = string.Empty+targetScore;
		scoreUI.color = scoreColor;
		isWin = false;
		inGameObj.SetActive(true);
		background.randBg(level);
		timer = 60;
		timerUI.text = ((int)timer)+string.Empty;
		canCount = false;
		updateScore();
		levelUI.text = "Level; "+level;
		textPopUpTargetText.text = targetScore +string.Empty;
		textPopUpObj.SetActive(true);
	}

	void saveScore()
	{
		
	}

	void callIsOver()
	{
		// Waits 1.5 seconds of frames before the over panel appears.
		if(chrono < 1.5)
		{
			chrono += Time.deltaTime;
		}
		else
		{
			overObj.SetActive(true);
			saveScore();
			chrono = 0;
			callOver = false;
		}
	}

}
