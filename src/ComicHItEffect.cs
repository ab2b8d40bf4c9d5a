/*
 * Drives the thrown hero: it points the camera at the head body, turns taps into random pushes,
 * spawns hit bursts that add score, and hands the end of a round to the manager. Start needs
 * objects named GameManager and Main Camera in the scene.
 */
using UnityEngine;

public class ComicHItEffect : MonoBehaviour 
{
	public GameObject boomPref;

	public Vector2 scaleRange;
	public Vector2 scaleSpeedRange;
	public Vector2 rotationRange;
	public Vector2 rotationSpeedRange;

	public bool makeBoom;
	public bool canBoom;
	public bool isDone;
	float chrono;

	public GameObject lastHit;
	public Rigidbody2D head;
	public PaperManager manager;
	SmoothCamera2D cam;

	void Start () 
	{
		manager = GameObject.Find("GameManager").GetComponent<PaperManager>();
		cam = GameObject.Find("Main Camera").GetComponent<SmoothCamera2D>();		
		cam.target = head.transform;
	}

	void Update () 
	{
		if(makeBoom)
		{
			Boom(Vector3.zero);
			makeBoom = false;
		}
		// After each Boom, canBoom stays false for half a second of frames before it is set again.
		if(!canBoom)
		{
			chrono += Time.deltaTime;

			if(chrono>= 0.5f)
			{
				canBoom = true;
				chrono = 0;
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			// Each axis gets 1500 to 1799 units, since integer Random.Range excludes its top
			// value, and each axis has its sign flipped on a separate coin toss.
			int randomDir = Random.Range(0,2);
			int forceX = Random.Range(1500,1800);
			int forceY = Random.Range(1500,1800);
			if(randomDir > 0 ){forceX = -forceX;}
			randomDir = Random.Range(0,2);
			if(randomDir > 0 ){forceY = -forceY;}
			head.AddForce(new Vector2(forceX,forceY));
			manager.audio.PlayOneShot(manager.swoosh,1f);	
		}
		if(isDone)
		{
			manager.checkNextLevel();
			isDone = false;
			manager.isGame = false;
		}
	}

	public void throwHero(Vector2 vec)
	{
		// Only the first throw counts: it needs the head still kinematic and a running game, and
		// it starts the level timer.
		if(head.isKinematic && manager.isGame)
		{
			head.isKinematic = false;
			head.AddForce(vec,ForceMode2D.Impulse);
			manager.canCount = true;
		}
		else
		{
			Debug.Log("paper fall");
		}
	}

	public void Boom(Vector3 pos)
	{
		GameObject local = Instantiate(boomPref,pos,boomPref.transform.rotation) as GameObject;

		BoomScript boomScript = local.GetComponent<BoomScript>();

		boomScript.targetScale = Random.Range(scaleRange.x,scaleRange.y);
		boomScript.scaleSpeed = Random.Range(scaleSpeedRange.x,scaleSpeedRange.y);

		boomScript.targetRotation = Random.Range(rotationRange.x,rotationRange.y);
		boomScript.rotationSpeed = Random.Range(rotationSpeedRange.x,rotationSpeedRange.y);

		// Adds 5 to 24 points; hitSoundList must not be empty or the index fails.
		manager.score += Random.Range(5,25);
		manager.audio.PlayOneShot(manager.hitSoundList[Random.Range(0,manager.hitSoundList.Count)],1f);

		canBoom = false;
	}

}
