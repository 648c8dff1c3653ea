/*
 * Counts containers dropped into this trigger zone and tells the Main on the object named "Crane"
 * to Win once drops equals drops_needed. A drop only counts while the crane joystick is idle and
 * the holder slider rounds to zero. Zones with floor set accept only a container whose name
 * matches their own. They snap that container into place, credit the parent DropPlace too, and
 * then disable themselves and their highlight.
 */
using UnityEngine;

public class DropPlace : MonoBehaviour {

	public int drops;
	public int drops_needed;
	public GameObject highlight;
	public bool unload;
	public bool raise_collider;
	public bool floor;

	// Use this for initialization
	void Start () 
	{
		if(highlight != null)
		{
			// Unparenting keeps the highlight where it is when this zone is later raised or
			// disabled.
			highlight.transform.parent = null;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Checked every frame, so Win is called again on each frame while the counts stay equal.
		if(drops == drops_needed)
		{
			GameObject.Find ("Crane").GetComponent<Main>().Win ();
		}
		if(highlight != null)
		{
			// Turns the highlight to face along the line from the camera to it.
			highlight.transform.rotation = Quaternion.LookRotation(highlight.transform.position - Camera.main.transform.position);
		}
	}

    void OnTriggerEnter(Collider coll)
    {
		if(coll.transform.tag == "Container" && GameObject.Find ("Crane").GetComponent<Main>().crane_joystick.input == Vector2.zero && 
			Mathf.Round (GameObject.Find ("Crane").GetComponent<Main>().holder_slider.value) == 0)
		{
			if(floor)
			{
				if(gameObject.name == coll.name)
				{
					drops++;

					coll.transform.parent = null;
					GameObject.Find ("Crane").GetComponent<Main>().bucket_filled = false;
					coll.transform.tag = "Untagged";
					coll.GetComponent<Container>().floor = false;
					if(raise_collider)
					{
						// Lifting the zone 0.7 units lets the next container register on top of
						// the one just placed.
						gameObject.transform.position += new Vector3(0,0.7f,0);
					}
					
					coll.transform.position = transform.position;
					coll.transform.rotation = transform.rotation;
					// The parent zone counts drops from all of its floor children, so a missing
					// parent DropPlace breaks this branch.
					transform.parent.GetComponent<DropPlace>().drops++;
					
					gameObject.active = false;
					highlight.active = false;
				}
			}
			else
			{
				drops++;
				
				coll.transform.parent = null;
				GameObject.Find ("Crane").GetComponent<Main>().bucket_filled = false;
				coll.transform.tag = "Untagged";
				if(raise_collider)
				{
					gameObject.transform.position += new Vector3(0,0.7f,0);
				}
			}
        }
    }
}
