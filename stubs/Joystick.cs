// Stands in for the on-screen joystick control: the player's drag sets input.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 input;
}
