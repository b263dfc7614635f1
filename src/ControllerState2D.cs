/// <summary>
/// Holds three flags for jumping, dashing and breaking obstacles; Reset sets all three to false.
/// </summary>
public class ControllerState2D
{
	public bool IsJumping
	{ 
		get; set; 
	}

	public bool IsDashing
	{ 
		get; set; 
	}

	public bool CanBreakObstacles
	{ 
		get; set; 
	}

	public void Reset()
	{
		CanBreakObstacles = IsDashing = IsJumping = false;
	}
}
