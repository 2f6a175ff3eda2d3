namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the animation will be played in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle  =  0,
		Forward =  1,
	}

	/// <summary>
	/// Define the behaviour of the disable condition.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same -1 and 1 values as Direction, so each disable case lines up with the
		/// direction it follows.
		/// </summary>
		DisableAfterReverse  = -1, // Automatically disable the game object after tweening it in reverse
		DoNotDisable         =  0, // Do not disable the game object
		DisableAfterForward  =  1, // Automatically disable this game object after tweening it forward
	}

	/// <summary>
	/// Define the behaviour of the enable condition
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, so it is the default value.
		/// </summary>
		DoNothing           = 0, // Do nothing, but keep in mind that the game object might be disabled
		EnableThenPlay      = 1, // Enable the game object before playing in the specified direction
		IgnoreDisabledState = 2, // Play the tween while explicitly ignoring the disabled state
	}
}
