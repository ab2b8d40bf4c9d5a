/*
 * Declares a ray, a raycast hit and a text mesh field, and has no methods.
 */
using UnityEngine;

public class TapjoyPersistentObject : MonoBehaviour 
{
	RaycastHit rayCastHit;
	Ray ray;
	public TextMesh getTapPointsText;
}
