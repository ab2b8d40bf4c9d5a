/*
 * Gives animation events a method that destroys this object.
 */
using UnityEngine;

public class RemoveAtEnd : MonoBehaviour 
{
	public void destroyMe()
	{
		Destroy(gameObject);
	}
}
