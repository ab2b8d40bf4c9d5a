using UnityEngine;

/// <summary>
/// Destroys its object on the first tap or click anywhere.
/// </summary>
public class RemoveOnClick : MonoBehaviour 
{


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			Destroy(gameObject);
		}
	}
}
