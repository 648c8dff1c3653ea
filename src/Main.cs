/*
 * Drives the crane each frame from a joystick and two sliders. It turns the body, lowers the hook
 * holder and raises the hook, and it also tunes the sound and places the camera. It runs level
 * flow too: Start enables the level's objects and freezes time, Pause toggles time between 0 and
 * 1, and Win, Lose, EndLevel, Restart and Menu close a level. bucket_filled is set by Dig and
 * cleared by DropPlace after a drop. The slider press flags, set from UI events, decide whether
 * each slider springs back to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Main : MonoBehaviour 
{
	public bool accel;
	public float accel_axis;
	public bool brake;
	public float brake_axis;
	public float steer_axis;

    private Vector3 dummy_start_pos;
    private Vector3 dummy_press_pos;

    public Slider bucket_slider;
    private bool bucket_slider_pressed;

    public float hand_max_x;
    public float hand_min_x;
    public float bucket_max_x;
    public float bucket_min_x;
    public GameObject win_button;

	/// <summary>
	/// These are parallel arrays indexed by current_cam_pos, so they must be the same length; index
	/// 3 is the bucket camera.
	/// </summary>
	public Vector3[] cam_positions;
	public Vector3[] cam_rotations;
	private int current_cam_pos;
	public List<GameObject> gameGUI = new List<GameObject>();
	public List<GameObject> pauseGUI = new List<GameObject>();


    private float angle;
    private float angle_change;
    private float prevAngle;
    private float wheelAngle;

    public Joystick crane_joystick;

    public Transform bucket;
    public bool bucket_filled;

    public bool can_dig;

    public GameObject loseScreen;
    public Transform hook_holder;
    public Transform hook;
    /// <summary>
    /// Holds the hook's world height so it can be clamped before it is written to the transform.
    /// </summary>
    private float hook_y;
    public Slider holder_slider;
	public bool holder_slider_pressed;
	public GameObject ambient;
	public AudioSource crane_sound;

    void Start()
    {
   		crane_sound = GetComponent<AudioSource>();
        hook_y = 14.36062f;
        can_dig = true;

		Camera.main.transform.localPosition = cam_positions[current_cam_pos];
		Camera.main.transform.localRotation = Quaternion.Euler(cam_rotations[current_cam_pos]);

		// Values outside 1 to 6 enable no level objects.
		if(LevelInfo.level_id == 1)
		{
			gameObject.GetComponent<LevelController>().Level1();
		}
		else if(LevelInfo.level_id == 2)
		{
			gameObject.GetComponent<LevelController>().Level2();
		}
		else if(LevelInfo.level_id == 3)
		{
			gameObject.GetComponent<LevelController>().Level3();
		}
		else if(LevelInfo.level_id == 4)
		{
			gameObject.GetComponent<LevelController>().Level4();
		}
		else if(LevelInfo.level_id == 5)
		{
			gameObject.GetComponent<LevelController>().Level5();
		}
		else if(LevelInfo.level_id == 6)
		{
			gameObject.GetComponent<LevelController>().Level6();
		}

		Input.multiTouchEnabled = true;
		// The scene opens frozen; Pause sets timeScale back to 1.
		Time.timeScale = 0;
    }

    /// <summary>
    /// Marks the current level passed and shows the win button; repeated calls only set the same
    /// flag again.
    /// </summary>
    public void Win()
    {
    	if(LevelInfo.level_id == 1)
		{
			LevelInfo.level1Passed = true;
		}
		else if(LevelInfo.level_id == 2)
		{
			LevelInfo.level2Passed = true;
		}
		else if(LevelInfo.level_id == 3)
		{
			LevelInfo.level3Passed = true;
		}
		else if(LevelInfo.level_id == 4)
		{
			LevelInfo.level4Passed = true;
		}
		else if(LevelInfo.level_id == 5)
		{
			LevelInfo.level5Passed = true;
		}
		else if(LevelInfo.level_id == 6)
		{
			LevelInfo.level6Passed = true;
		}
		
		win_button.active = true;
    }

    public void Cam()
    {
    	// Wraps around: with 4 positions, index 3 goes back to 0.
    	if(current_cam_pos == cam_positions.Length-1)
		{
			current_cam_pos = 0;
		}
		else
		{
			current_cam_pos++;
		}
	
		Camera.main.transform.localPosition = cam_positions[current_cam_pos];
		Camera.main.transform.localRotation = Quaternion.Euler(cam_rotations[current_cam_pos]);
    }
    
    void FixedUpdate()
    {
        // The joystick's x input is divided by 50 and added to the body's z angle each physics
        // step; an input of 1 turns it 0.02 degrees per step.
        transform.FindChild("Body").transform.localRotation = Quaternion.Euler(0, 0, transform.FindChild("Body").localRotation.eulerAngles.z + (crane_joystick.input.x/50));
    }

    void Update()
    {
        // A positive holder slider value lowers the holder by value/25 per frame; y is then
        // clamped to the range -13 to -1.8, and x and z are pinned.
        hook_holder.transform.localPosition -= new Vector3(0, holder_slider.value/25, 0);
        hook_holder.transform.localPosition = new Vector3(0.0483366f, Mathf.Clamp(hook_holder.transform.localPosition.y, -13, -1.8f), 4.652407f);
        
        // A slider value of 1 lifts the hook by 0.04 per frame. While it is loaded, the lowest
        // allowed height comes from the min_y of the hook's first child Container, otherwise it is
        // 2; the top is 17.
        hook_y += bucket_slider.value/25;
        if(bucket_filled)
        {
            hook_y = Mathf.Clamp(hook_y, hook.GetChild(0).GetComponent<Container>().min_y, 17);
        }
        else
        {
            hook_y = Mathf.Clamp(hook_y, 2, 17);
        }

        hook.transform.position = new Vector3(hook.transform.position.x, hook_y, hook.transform.position.z);

        // Rounding makes small leftover slider values count as idle, so the pitch eases back
        // toward 1.
        if(crane_joystick.input.x != 0 || Mathf.Round(holder_slider.value) != 0 || Mathf.Round(bucket_slider.value) != 0)
        {
        	crane_sound.pitch = Mathf.Lerp(crane_sound.pitch, 1.2f, 10 * Time.deltaTime);
        }
        else
        {
        	crane_sound.pitch = Mathf.Lerp(crane_sound.pitch, 1f, 10 * Time.deltaTime);
        }

        if(!bucket_slider_pressed)
        {
            // When the slider is released it eases back to 0; at 60 fps each frame removes about a
            // sixth of the value left.
            bucket_slider.value = Mathf.Lerp(bucket_slider.value, 0, 10 * Time.deltaTime);
        }

        if(!holder_slider_pressed)
        {
            holder_slider.value = Mathf.Lerp(holder_slider.value, 0, 10 * Time.deltaTime);
        }

        // The bucket camera follows the CameraDummy child of the hook holder instead of a fixed
        // local position.
        if(current_cam_pos == 3)//bucket camera
        {
        	Camera.main.transform.localRotation = Quaternion.Euler(cam_rotations[current_cam_pos]);
			Camera.main.transform.position = hook_holder.FindChild("CameraDummy").position;
	    }
	    else
	    {
		    Camera.main.transform.localPosition = cam_positions[current_cam_pos];
			Camera.main.transform.localRotation = Quaternion.Euler(cam_rotations[current_cam_pos]);
	    }

		if(current_cam_pos == 0)
		{
			// Camera 0 mutes the ambient object and halves the crane volume.
			ambient.active = false;
			crane_sound.volume = 0.1f;
		}
		else
		{
			ambient.active = true;
			crane_sound.volume = 0.2f;
		}
    }

    public void OnAccelerationDown()
    {
    	accel = true;
    }

    public void OnAccelerationUp()
    {
    	accel = false;
    }

    public void Lose()
    {
        // Needs an object named "Terrain" with a TerrainDeformer.
        GameObject.Find ("Terrain").GetComponent<TerrainDeformer>().Reset();
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        loseScreen.active = true;
    }

    public void OnBrakeDown()
    {
    	brake = true;
    }

    public void OnBrakeUp()
    {
    	brake = false;
    }
    
    public void Dig(GameObject dig_place)
    {
    	RaycastHit hit;

        // Digging needs a downward ray from the bucket to hit terrain-tagged ground within 0.5
        // units, an empty bucket and the cooldown to have ended.
        if(Physics.Raycast(bucket.position, -Vector3.up, out hit) && hit.transform.tag == "terrain" &&
                Vector3.Distance(bucket.position, hit.point) < 0.5f && !bucket_filled && can_dig)
        {
            can_dig = false;
            bucket_filled = true;
            hit.transform.GetComponent<TerrainDeformer>().DestroyTerrain(hit.point, 4, true);
            // Clears the cooldown after 2 seconds of scaled time, so time spent paused does not
            // count.
            StartCoroutine(digDropPause());
            // Hides the dig marker after a dig in levels 1 and 5, and in level 4 only while
            // level4_goal is 4.
            if(LevelInfo.level_id == 1)
            {
            	dig_place.active = false;
            }
            else if(LevelInfo.level_id == 4 && gameObject.GetComponent<LevelController>().level4_goal == 4)
            {
            	dig_place.active = false;
            }
            else if(LevelInfo.level_id == 5)
            {
            	dig_place.active = false;
            }
        }
    }

    public void EndLevel()
    {
    	// Moves on through levels 1 to 6 by reloading the scene; after level 6 it goes to the
    	// menu.
    	if(LevelInfo.level_id != 6)
		{
			LevelInfo.level_id++;
			Restart();
		}
		else
		{
			Menu();
		}
    }

    IEnumerator digDropPause()
    {
        yield return new WaitForSeconds(2);
        can_dig = true;
    }

    public void Gear()
    {
    	if(gameObject.GetComponent<Drivetrain>().gear == 0)
		{
    		// Switches the Drivetrain between gear 0 and gear 3.
    		gameObject.GetComponent<Drivetrain>().gear = 3;
		}
		else
		{
    		gameObject.GetComponent<Drivetrain>().gear = 0;
		}	
    }
    
    public void Restart()
    {
        Time.timeScale = 1;
        // Reloads scene 1; Start in that scene sets timeScale back to 0.
        Application.LoadLevel(1);
    }
    
    public void Menu()
    {
        Application.LoadLevel(0);
    }

	public void Pause()
    {
    	// Any timeScale other than exactly 1 is treated as paused, so this branch resumes.
    	if(Time.timeScale == 1)
    	{
    		foreach(GameObject go in gameGUI)
			{
				go.active = false;
			}
			foreach(GameObject go in pauseGUI)
			{
				go.active = true;
			}
			Time.timeScale = 0;
    	}
    	else
    	{
    		foreach(GameObject go in gameGUI)
			{
				go.active = true;
			}
			foreach(GameObject go in pauseGUI)
			{
				go.active = false;
			}

			// Resuming hides element 0 of every level array, so each array needs at least one
			// entry.
			gameObject.GetComponent<LevelController>().level1[0].active = false;
			gameObject.GetComponent<LevelController>().level2[0].active = false;
			gameObject.GetComponent<LevelController>().level3[0].active = false;
			gameObject.GetComponent<LevelController>().level4[0].active = false;
			gameObject.GetComponent<LevelController>().level5[0].active = false;
			gameObject.GetComponent<LevelController>().level6[0].active = false;

			Time.timeScale = 1;
    	}
    }

	public void OnBucketSliderDown()
	{
		// While a slider is held, Update stops pulling it back to 0.
		bucket_slider_pressed = true;
	}

	public void OnBucketSliderUp()
	{
		bucket_slider_pressed = false;
	}

	public void OnHolderSliderDown()
	{
		holder_slider_pressed = true;
	}

	public void OnHolderSliderUp()
	{
		holder_slider_pressed = false;
	}
}
