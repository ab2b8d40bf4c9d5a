/*
 * Methods for animation events to hide or destroy their object.
 */
using UnityEngine;

public class FonctionsToCallWhenAnimEnds : MonoBehaviour 
{
	public void disableAtEnd()
	{
		gameObject.SetActive(false);
	}

			
	public void distroyAtEnd()
	{
		Destroy(gameObject);
	}
}
