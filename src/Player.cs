public class Player
{
	/// <summary>
	/// AchievementManager stores these as 1 to 8 and casts them back, so the order must stay.
	/// </summary>
	public enum CrownColor
	{
		None,
		Bronze,
		Silver,
		Gold,
		Platine,
		MasterBronze,
		MasterSilver,
		MasterGold,
		MasterPlatine
	}
}
