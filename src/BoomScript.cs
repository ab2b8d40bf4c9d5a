/*
 * Hit-effect sprite that shows a random image, eases its scale and z rotation toward their targets
 * each frame, and destroys itself once the scale is close enough.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoomScript : MonoBehaviour {

	public List<Sprite> boomList = new List<Sprite>();
	
	private Vector3 scale;
	public float targetScale;
	public float scaleSpeed;
	private Vector3 rotation;
	public float targetRotation;
	public float rotationSpeed;

	// Use this for initialization
	void Start () {
		this.GetComponent<SpriteRenderer>().sprite = boomList[Random.Range(0,boomList.Count)];

		// Wrapping into 0 to 360 matches the range eulerAngles reports, so the distance check and
		// lerp below compare like values; -30 becomes 330.
		targetRotation = Mathf.Repeat(targetRotation, 360);
		rotation = new Vector3 (0, 0, targetRotation);
		scale = new Vector3 (targetScale, targetScale, targetScale);

		rotationSpeed *= Mathf.Sign(targetRotation);


	}
	
	// Update is called once per frame
	void Update () {
		transform.localScale = Vector3.Lerp (transform.localScale, scale, scaleSpeed*Time.deltaTime);
		if (Vector3.Distance (transform.eulerAngles, rotation) > 2) {
			transform.eulerAngles = Vector3.Lerp (transform.eulerAngles, rotation, rotationSpeed*Time.deltaTime);
		}

		// The object goes before fully reaching the target: with equal per-axis gaps, it is
		// destroyed once each gap is under about 0.29, which is 0.5 divided by the square root of
		// 3.
		if (Vector3.Distance (transform.localScale, scale) < 0.5) {
			Destroy(this.gameObject);
		}


	}
}
