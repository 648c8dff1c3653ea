// Stands in for the crane's vehicle drivetrain, which accel and brake drive outside these files.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public int gear;
}
