/*
 * Aiming arrow for the thrown hero. While the game runs and the hero's head body is still
 * kinematic, holding the mouse button stretches and rotates the arrow toward the pointer.
 * Releasing the button throws the hero with a force built from the pointer's offset.
 */
using UnityEngine;

public class ArrowPaper : MonoBehaviour {
	public float distance;
	public ComicHItEffect hero;
	public PaperManager manager;
	Vector3 lookPos;
	public Camera cam;
	
	public LayerMask lay;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find ("GameManager").GetComponent<PaperManager> ();
		
		
	}
	
	// Update is called once per frame
	void Update () {
		if (manager.isGame && hero.head.isKinematic) {
			if (Input.GetMouseButton(0)) {
				Vector3 pos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10);
				
				lookPos = Camera.main.ScreenToWorldPoint (pos);
				
				
				distance = Vector2.Distance (new Vector2 (lookPos.x, lookPos.y), new Vector2 (transform.position.x, transform.position.y));
				distance = Mathf.Abs (distance);
				Vector3 scale = transform.localScale;
				// The arrow's length follows the pointer distance: a pointer 10 units away gives
				// an x scale of 2.
				scale.x = distance / 5;
				
				transform.localScale = scale;
				
				lookPos = lookPos - transform.position;
				// Example: an offset of (0, 5) gives 90 degrees, pointing the arrow straight up.
				float angle = Mathf.Atan2 (lookPos.y, lookPos.x) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
				
			}
			if (Input.GetMouseButtonUp(0)) {
				// On the release frame GetMouseButton is false, so this uses the offset kept from
				// the last held frame, scaled by 20; an offset of (1, 2) throws with (20, 40).
				hero.throwHero (new Vector2 (lookPos.x * 20, lookPos.y * 20));
			}
			
			
		}
	}
}
