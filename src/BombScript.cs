/*
 * On any collision, plays the explosion clip through the GameManager's PaperManager audio source
 * and arms the attached ParticleExplosion.
 */
using UnityEngine;

public class BombScript : MonoBehaviour
{
	public AudioClip explosion;
	void OnCollisionEnter2D(Collision2D coll)
	{
		GameObject.Find ("GameManager").GetComponent<PaperManager> ().audio.PlayOneShot (explosion, 1.0f);
		this.GetComponent<ParticleExplosion> ().canExplode = true;
	}
}
