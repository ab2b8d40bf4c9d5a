using UnityEngine;

public class DontDestroy : MonoBehaviour 
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () 
	{
		// When a copy already exists from an earlier scene, the copy that Find does not return
		// removes itself, keeping one MusicObj.
		if(GameObject.Find("MusicObj") != gameObject)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
