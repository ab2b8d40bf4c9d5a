/*
 * Picks the background by level parity, setting this object's sprite and the camera's clear
 * colour, then copies the chosen sprite onto each direct child so they match.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGRand : MonoBehaviour {
	public List<Sprite> bgList = new List<Sprite>();
	public Camera cam;
	public Color white;
	public Color black;
	
	// Use this for initialization
	void Start () {
		
	}

	public void randBg(int level){
		// Even levels use bgList[1] with black and odd levels use bgList[0] with white; level 3
		// gives white.
		if (level%2 == 0){
			this.GetComponent<SpriteRenderer>().sprite = bgList[1];
			cam.backgroundColor = black;
		}
		else{
			this.GetComponent<SpriteRenderer>().sprite = bgList[0];
			cam.backgroundColor = white;
		}
		foreach (Transform t in transform)
		{
			t.GetComponent<SpriteRenderer>().sprite = this.GetComponent<SpriteRenderer>().sprite;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
