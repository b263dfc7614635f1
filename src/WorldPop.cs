using UnityEngine;

/// <summary>
/// Holds the level difficulties of the Game and Training scenes and the one being played.
/// </summary>
public class WorldPop : MonoBehaviour
{
	public static WorldPop Instance { get; private set; }

	/// <summary>
	/// Set in the scene, one entry per difficulty.
	/// </summary>
	public LevelDifficultyParameters[] LevelDifficulties;

	/// <summary>
	/// The difficulty a level starts at; training's Retry sets it.
	/// </summary>
	public int StartDifficulty;

	public int CurrentLevelDifficulty;

	public int DifficultyCount
	{
		get
		{
			return LevelDifficulties.Length;
		}
	}

	public void Awake()
	{
		Instance = this;
	}
}
