/*
 * Runs the crane scene from typed commands. It reads the level from the first argument, builds the
 * scene and runs one frame, then maps the first word of each input line to the call or field
 * change the scene's touch and UI handlers would make. After each command it reads
 * Application.loadedLevel, which the scene sets when it asks for a scene, and rebuilds the scene
 * when scene 1 is asked for. It then prints the level, view, crane pose, dig and drop state, pass
 * flags and sound as one status line.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The host's part: builds and starts the crane scene, turns each typed command into the touch or UI event
// the scene would get, then prints a status line.
const float frame = 1 / 60f;
LevelInfo.level_id = args.Length > 0 ? int.Parse(args[0]) : 1;
Main main = Load();
string line;
while((line = Console.ReadLine()) != null)
{
	// The appended space makes words[1] exist even for one-word commands: "play" splits to
	// ["play", ""].
	string[] words = (line + " ").Split(' ');
	// A missing or non-numeric second word leaves value at 0, so "joystick" alone centres the
	// stick.
	float.TryParse(words[1], out float value);
	switch(words[0])
	{
		case "play": main.Pause(); break;
		case "cam": main.Cam(); break;
		case "gear": main.Gear(); break;
		case "accel": if(words[1] == "on") main.OnAccelerationDown(); else main.OnAccelerationUp(); break;
		case "brake": if(words[1] == "on") main.OnBrakeDown(); else main.OnBrakeUp(); break;
		case "joystick": main.crane_joystick.input = new Vector2(value, 0); break;
		case "holder": main.OnHolderSliderDown(); main.holder_slider.value = value; break;
		case "bucket": main.OnBucketSliderDown(); main.bucket_slider.value = value; break;
		case "release": main.OnHolderSliderUp(); main.OnBucketSliderUp(); main.crane_joystick.input = Vector2.zero; break;
		case "dig": main.Dig(CraneScene.Level(main)[1]); break;
		// Sets the LevelController field named after the current level by reflection; for level 3
		// that is level3_goal.
		case "goal": typeof(LevelController).GetField("level" + LevelInfo.level_id + "_goal").SetValue(main.GetComponent<LevelController>(), (int)value); break;
		case "lose": main.Lose(); break;
		case "next": main.EndLevel(); break;
		case "restart": main.Restart(); break;
		case "menu": main.Menu(); break;
		// Runs frames while i < value, so "frames 2.5" runs 3 frames of 1/60 s each.
		case "frames": for(int i = 0; i < value; i++) Engine.Frame(frame); break;
		// Continue skips the scene check and status line for an unknown command.
		default: Console.WriteLine("commands: play, cam, gear, accel on|off, brake on|off, joystick X, holder V, bucket V, release, dig, goal N, lose, next, restart, menu, frames N"); continue;
	}
	int asked = Application.loadedLevel;
	// Reset before acting, so a scene request is handled once and not repeated after the next
	// command.
	Application.loadedLevel = -1;
	if(asked == 1)
	{
		main = Load();
	}
	else if(asked == 0)
	{
		Console.WriteLine("the menu (scene 0) is asked for; it is not among these files");
	}
	DropPlace place = CraneScene.Level(main)[1].GetComponent<DropPlace>();
	Console.WriteLine($"level {LevelInfo.level_id} scene {asked} timeScale {Time.timeScale} view {typeof(Main).GetField("current_cam_pos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main)}"
		+ $" body_z {main.transform.FindChild("Body").localRotation.eulerAngles.z:0.00} holder_y {main.hook_holder.localPosition.y:0.00} hook_y {main.hook.position.y:0.00}"
		+ $" bucket_filled {main.bucket_filled} can_dig {main.can_dig} deforms {LevelInfo.deforms.Count} drops {(place == null ? 0 : place.drops)}"
		+ $" win {main.win_button.active} lose {main.loseScreen.active} passed {string.Concat(typeof(LevelInfo).GetFields().Where(f => f.Name.EndsWith("Passed")).Select(f => (bool)f.GetValue(null) ? 1 : 0))}"
		+ $" gear {main.GetComponent<Drivetrain>().gear} accel {main.accel} brake {main.brake} pitch {main.crane_sound.pitch:0.00} volume {main.crane_sound.volume} ambient {main.ambient.active}");
}

static Main Load()
{
	Main main = CraneScene.Build();
	// One frame runs each behaviour's Start before the first command is read.
	Engine.Frame(frame);
	return main;
}
