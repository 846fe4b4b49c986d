using UnityEngine;

public class DummyCubeRotation : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns 90 degrees per second about Y, one turn every 4 s regardless of frame rate.
		transform.Rotate(new Vector3(0f, 90f, 0f) * Time.deltaTime);
	}
}
