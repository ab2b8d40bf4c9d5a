/*
 * Collision relay for one body part. It forwards hits to the ComicHItEffect on its parent, which
 * holds the canBoom, lastHit and isDone state this handler reads and writes.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour {
	public ComicHItEffect hitEffect;
	
	// Use this for initialization
	void Start () {
		hitEffect = this.transform.parent.GetComponent<ComicHItEffect>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnCollisionEnter2D(Collision2D coll){
		if(!hitEffect.isDone && hitEffect.manager.isGame)
		{
			if(hitEffect.canBoom)
			{
				hitEffect.lastHit = null;
			}
			
			
			if(hitEffect.canBoom && hitEffect.lastHit != coll.gameObject){
				// The contact point keeps this part's z, so the boom is placed at the part's
				// depth.
				Vector3 point = new Vector3(coll.contacts[0].point.x, coll.contacts[0].point.y, transform.position.z);
				hitEffect.Boom(point);
				hitEffect.lastHit = coll.gameObject;
			}
			
			// Touching anything whose name contains "BarGround" sets isDone, which stops all
			// further handling through this effect.
			if(coll.gameObject.name.Contains("BarGround")){
				hitEffect.isDone = true;
			}
		}
		
	}
}
