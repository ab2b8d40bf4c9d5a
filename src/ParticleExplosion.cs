/*
 * Spawns a burst of partNum pixel particles, each given a random sprite, colour, speed, fade rate,
 * scale and turn drawn from the configured ranges. A burst fires when canExplode is set from
 * outside or, with isEffect, every exploTimer seconds; destroyWhenDone removes the emitter after
 * its first burst.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleExplosion : MonoBehaviour 
{
	public GameObject pixPref;
	public GameObject parent;

	public List<Sprite> spriteList = new List<Sprite>();
	public List<Color> colorList = new List<Color>();

	public float exploTimer;
	float chrono;

	public bool canExplode;
	public bool isEffect;
	public bool destroyWhenDone;

	public int partNum;

	public Vector2 rotation;
	public Vector2 speedAmounts;
	public Vector2 scaleAmounts;
	public Vector2 colorAmounts;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isEffect)
		{
			chrono += Time.deltaTime;
			if(chrono >= exploTimer)
			{
				chrono = 0;
				canExplode = true;
			}
		}

		if(canExplode)
		{
			for(int i = 0; i < partNum; i ++)
			{
				GameObject local = Instantiate(pixPref,transform.position,transform.rotation)as GameObject;

				ParticlePixel pp = local.GetComponent<ParticlePixel>();
				// spriteList and colorList must each hold at least one entry, or the index fails.
				pp.sprite = spriteList[Random.Range(0,spriteList.Count)];
				local.GetComponent<SpriteRenderer>().color = colorList[Random.Range(0,colorList.Count)];

				pp.rotation = Random.Range(rotation.x,rotation.y);
				pp.moveSpeed = Random.Range(speedAmounts.x,speedAmounts.y);
				pp.colorSpeed = Random.Range(colorAmounts.x,colorAmounts.y);
				pp.scale = Random.Range(scaleAmounts.x,scaleAmounts.y);
				pp.transform.localScale = new Vector3(pp.scale,pp.scale,pp.scale);
				pp.transform.eulerAngles = new Vector3(0,0,pp.transform.eulerAngles.z + pp.rotation);
				// Parenting is optional; without a parent the particles stay at scene root.
				if(parent){
					pp.transform.parent = parent.transform;
				}
			}
			canExplode = false;

			if(destroyWhenDone)
			{
				Destroy(gameObject);
			}
		}
	}
}
