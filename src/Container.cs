using UnityEngine;

public class Container : MonoBehaviour {

	public bool floor;
	public Vector3 rot;
	public float min_y;

	// Use this for initialization
	void Start () 
	{
		if(floor)
		{
			rot = transform.rotation.eulerAngles;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(floor)
		{
			// Keeps the yaw captured at Start each frame, while x and z tilt stay free.
			transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, rot.y, transform.rotation.eulerAngles.z);
		}
	}
}
