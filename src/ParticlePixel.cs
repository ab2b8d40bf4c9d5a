/*
 * A particle that moves along its own up axis at moveSpeed while its alpha drops by colorSpeed per
 * second, and it destroys itself once the alpha reaches zero.
 */
using UnityEngine;

public class ParticlePixel : MonoBehaviour 
{
	public Color color;

	SpriteRenderer sp;

	[HideInInspector]
	public float moveSpeed;

	[HideInInspector]
	public float colorSpeed;

	[HideInInspector]
	public float scale;

	[HideInInspector]
	public float rotation;

	[HideInInspector]
	public Sprite sprite;

	// Use this for initialization
	void Start () 
	{
		sp = GetComponent<SpriteRenderer>();
		color = sp.color;
		sp.sprite = sprite;
		transform.eulerAngles = new Vector3(0,0,rotation);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate(Vector3.up*Time.deltaTime*moveSpeed);
		color.a -= colorSpeed*Time.deltaTime;
		sp.color = color;

		// Example: alpha 1 with colorSpeed 2 lasts half a second; a colorSpeed of 0 never ends.
		if(color.a <= 0)
		{
			Destroy(gameObject);
		}
	}


}
