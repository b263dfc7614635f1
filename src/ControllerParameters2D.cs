/*
 * Serializable set of 2D controller movement settings: jump and dash permissions, velocity cap,
 * gravity, and the frequency and strength of jumps and dashes.
 */
using UnityEngine;

[System.Serializable]
public class ControllerParameters2D
{
	public enum JumpBehaviour
	{
		CanJumpAnywhere,
		CantJump
	}

	public enum DashBehaviour
	{
		CanDashAnywhere,
		CantDash
	}
		
	public JumpBehaviour JumpRestrictions;
	public DashBehaviour DashRestrictions;

	/// <summary>
	/// Both axes default to float.MaxValue, the largest float value.
	/// </summary>
	public Vector2 MaxVelocity = new Vector2(float.MaxValue, float.MaxValue);
	public float Gravity = -25f;

	public float JumpFrequency = .25f;
	public float JumpMagnitude = 16;

	public float DashFrequency = .1f;
	public float DashMagnitude = 8;
	public float DashDistance = 1;
}
