/*
 * Eases the camera so its target sits at the view centre, keeping the camera's x when the manager
 * sets dontFollowX.
 */
using UnityEngine;

public class SmoothCamera2D : MonoBehaviour 
{

	/* Dampen towards the target position. */
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;
	public Transform target;
	private Vector3 pos;

	public PaperManager manager;

	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(target)
		{
			Vector3 point = target.position;

			if(manager.dontFollowX)
			{
				point.x = transform.position.x;
			}
			Vector3 viewportPoint = camera.WorldToViewportPoint(point);
			// The offset is measured from the world point at viewport centre at the target's
			// depth; SmoothDamp carries velocity between frames.
			Vector3 delta = point - camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewportPoint.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		}
	}
}
