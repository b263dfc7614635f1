/*
 * Tracks lifetime play counters and the achievements already unlocked, reports newly reached
 * thresholds through the Unity Social API, and turns crown achievements into a crown colour. All
 * state sits in one lazily created instance. That instance holds a PlayerData object,
 * binary-serialized to playerData.dat under the persistent data path and read back through a
 * binder that accepts only the types PlayerData is made of. UpdateData adds each run's counts,
 * picks achievements from lifetime totals and single-run counts, then saves. CheckAchievements
 * pulls completed achievements from the platform to rebuild the crown and best score.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SocialPlatforms;

public class AchievementManager
{
	private static AchievementManager _instance;

	public static AchievementManager Instance
	{
		get
		{
			// Created on the first Instance access, and the constructor reads and rewrites the
			// data file, so that first access does file I/O.
			return _instance ?? (_instance = new AchievementManager());
		}
	}

    /// <summary>
    /// Crown shown for the player, kept in step with _playerData.CrownType, which stores the same
    /// choice as an int.
    /// </summary>
    public Player.CrownColor CrownType;

	/// <summary>
	/// Stores the player progress in a file
	/// </summary>
	private PlayerData _playerData;

	/// <summary>
	/// Consecutive GAME runs with fewer than 10 obstacles; held only in memory, so it starts from
	/// zero on each launch.
	/// </summary>
	private int _noobDeaths;

	private static String _playerDataFilePath = Application.persistentDataPath + "/playerData.dat";	

	#region
	
	/*******************************************/
	/*********   Achievements Ids    ***********/
	/*******************************************/
	
	// First time misc stuff
	
	public static string BABYDRAGON = "YOUR_ACHIEVEMENT_ID_BABYDRAGON";
	
	public static string TEENDRAGON = "YOUR_ACHIEVEMENT_ID_TEENDRAGON";
	
	public static string ELITEDRAGON = "YOUR_ACHIEVEMENT_ID_ELITEDRAGON";

    public static string REBIRTH = "YOUR_ACHIEVEMENT_ID_REBIRTH";

	public static string TRYHARDER = "YOUR_ACHIEVEMENT_ID_TRYHARDER";

	public static string DEATHISMYFRIEND = "YOUR_ACHIEVEMENT_ID_DEATHISMYFRIEND";

    public static string PLATINUMPHOENIX = "YOUR_ACHIEVEMENT_ID_PLATINUMPHOENIX";
	
	// Achiever
	
	public static string HOOLIGAN = "YOUR_ACHIEVEMENT_ID_HOOLIGAN";

	public static string SERIALBREAKER = "YOUR_ACHIEVEMENT_ID_SERIALBREAKER";
	
	public static string DASHITBREAKIT = "YOUR_ACHIEVEMENT_ID_DASHITBREAKIT";
	
	public static string ILOVEBASHING = "YOUR_ACHIEVEMENT_ID_ILOVEBASHING";
	
	public static string HEADBANGER = "YOUR_ACHIEVEMENT_ID_HEADBANGER";
	
	public static string KNUCKLEHEAD = "YOUR_ACHIEVEMENT_ID_KNUCKLEHEAD";
	
	public static string NATUREKILLER = "YOUR_ACHIEVEMENT_ID_NATUREKILLER";

	public static string JUMPSTYLE = "YOUR_ACHIEVEMENT_ID_JUMPSTYLE";

	public static string POGOSTICK = "YOUR_ACHIEVEMENT_ID_POGOSTICK";

	public static string MASTERKANGAROO = "YOUR_ACHIEVEMENT_ID_MASTERKANGAROO";

	public static string ICARUS = "YOUR_ACHIEVEMENT_ID_ICARUS";

	public static string THEFALL = "YOUR_ACHIEVEMENT_ID_THEFALL";

	public static string SUICIDE = "YOUR_ACHIEVEMENT_ID_SUICIDE";

	public static string NOOB = "YOUR_ACHIEVEMENT_ID_NOOB";
	
	// Crown

	public static string GLITCHRFAN = "YOUR_ACHIEVEMENT_ID_GLITCHRFAN";

	public static string DIMFAN = "YOUR_ACHIEVEMENT_ID_DIMFAN";

	public static string BRONZECROWN = "YOUR_ACHIEVEMENT_ID_BRONZECROWN";

	public static string SILVERCROWN = "YOUR_ACHIEVEMENT_ID_SILVERCROWN";

	public static string GOLDCROWN = "YOUR_ACHIEVEMENT_ID_GOLDCROWN";

	public static string PLATINUMCROWN = "YOUR_ACHIEVEMENT_ID_PLATINUMCROWN";

	public static string BRONZEMASTERCROWN = "YOUR_ACHIEVEMENT_ID_BRONZEMASTERCROWN";

	public static string SILVERMASTERCROWN = "YOUR_ACHIEVEMENT_ID_SILVERMASTERCROWN";

	public static string GOLDMASTERCROWN = "YOUR_ACHIEVEMENT_ID_GOLDMASTERCROWN";

	public static string PLATINUMMASTERCROWN = "YOUR_ACHIEVEMENT_ID_PLATINUMMASTERCROWN";
	
	#endregion

	
    private AchievementManager()
	{
		LoadPlayerData();
		_noobDeaths = 0;

        // The stored int is cast straight to the enum, so Player.CrownColor values must equal the
        // numbers AssignCrown writes, Bronze 1 through MasterPlatine 8.
        CrownType = (Player.CrownColor)_playerData.CrownType;


        // Writing right away means a first launch leaves a file holding an empty PlayerData.
        SavePlayerData();
	}

	public void CheckAchievements()
	{
		// The callback runs when the platform answers; a null list leaves data, crown and the
		// FirstAchievementCheckDone flag untouched, so GameManager calls this again after the next
		// successful sign-in.
		Social.LoadAchievements (loadedAchievements => {
            if (loadedAchievements != null)      
            {
				string[] achievementsCompleted = loadedAchievements.Where(x => x.completed).Select(x => x.id).ToArray();

				if (achievementsCompleted.Length > 0)
				{
					// Crowns are tested from highest down and only the first match counts; its
					// obstacle threshold from UpdateData becomes the best score. With SILVERCROWN
					// and GOLDCROWN completed, gold matches first, giving best score 65 and a gold
					// crown.
					if (achievementsCompleted.Contains(PLATINUMMASTERCROWN))
					{
						GameManager.Instance.SetBestScore(200);
						AssignCrown(PLATINUMMASTERCROWN);
					}
					else if (achievementsCompleted.Contains(GOLDMASTERCROWN))
					{
						GameManager.Instance.SetBestScore(150);
						AssignCrown(GOLDMASTERCROWN);
					}
					else if (achievementsCompleted.Contains(SILVERMASTERCROWN))
					{
						GameManager.Instance.SetBestScore(125);
						AssignCrown(SILVERMASTERCROWN);
					}
					else if (achievementsCompleted.Contains(BRONZEMASTERCROWN))
					{
						GameManager.Instance.SetBestScore(100);
						AssignCrown(BRONZEMASTERCROWN);
					}
					else if (achievementsCompleted.Contains(PLATINUMCROWN))
					{
						GameManager.Instance.SetBestScore(80);
						AssignCrown(PLATINUMCROWN);
					}
					else if (achievementsCompleted.Contains(GOLDCROWN))
					{
						GameManager.Instance.SetBestScore(65);
						AssignCrown(GOLDCROWN);
					}
					else if (achievementsCompleted.Contains(SILVERCROWN))
					{
						GameManager.Instance.SetBestScore(50);
						AssignCrown(SILVERCROWN);
					}
					else if (achievementsCompleted.Contains(BRONZECROWN))
					{
						GameManager.Instance.SetBestScore(40);
						AssignCrown(BRONZECROWN);
					}
				}

				// Copying every completed id into the local list makes SetAchievementProgress stop
				// reporting them.
				foreach (string achievement in achievementsCompleted)
				{
					_playerData.AchievementsDone.Add(achievement);
				}
				SavePlayerData();
				// GameManager.SocialAuthenticate reads this flag and calls CheckAchievements only
				// while it is still 0.
				PlayerPrefs.SetInt("FirstAchievementCheckDone", 1);
            }
        });
	}

	/// <summary>
	/// The key is checked against AchievementsDone before the asynchronous report, so calls made
	/// before the success callback arrives report the same key again.
	/// </summary>
	public void SetAchievementProgress(string achievementKey, float progress)
	{
		// Update only if real game mode and achievement not yet completed
        if (GameManager.Instance.GameMode == GameManager.GameType.GAME && !_playerData.AchievementsDone.Contains(achievementKey))
		{
			// With no authenticated user the report is dropped and nothing is recorded, so a later
			// call with the same key tries again.
			if (Social.localUser != null && Social.localUser.authenticated)
			{
				// On success the callback adds the key and updates the crown but does not write the
				// file itself. The next SavePlayerData call persists it. A refused report is tried again.
				Social.ReportProgress (achievementKey, progress, success => {
					if (success)
					{
						Utils.LogOnlyInDebug("Achievement saved");

						_playerData.AchievementsDone.Add(achievementKey);
						AssignCrown(achievementKey);
					}
				});
			}
			else
			{
                Utils.LogOnlyInDebug("Not connected to Social Game Services");
			}	
		}
	}

	public void CompleteAchievement(String achievementKey)
	{
		// Unity's ReportProgress takes progress from 0 to 100, so 100 marks the achievement
		// complete.
		SetAchievementProgress(achievementKey, 100f);
	}

    /// <summary>
    /// Sets the player crown
    /// </summary>
    /// <param name="achievementKey">Achievement key.</param>
    private void AssignCrown(String achievementKey)
	{
		// Any key other than the eight crown ids leaves the crown unchanged. Ranks are not
		// compared, so the last accepted crown key decides the crown.
		if (achievementKey.Equals(BRONZECROWN))
		{
            _playerData.CrownType = 1;
            CrownType = Player.CrownColor.Bronze;
		}
		else if (achievementKey.Equals(SILVERCROWN))
		{
            _playerData.CrownType = 2;
            CrownType = Player.CrownColor.Silver;
        }
		else if (achievementKey.Equals(GOLDCROWN))
		{
            _playerData.CrownType = 3;
            CrownType = Player.CrownColor.Gold;
        }
		else if (achievementKey.Equals(PLATINUMCROWN))
		{
            _playerData.CrownType = 4;
            CrownType = Player.CrownColor.Platine;
        }
        else if (achievementKey.Equals(BRONZEMASTERCROWN))
		{
            _playerData.CrownType = 5;
            CrownType = Player.CrownColor.MasterBronze;
        }
        else if (achievementKey.Equals(SILVERMASTERCROWN))
		{
            _playerData.CrownType = 6;
            CrownType = Player.CrownColor.MasterSilver;
        }
        else if (achievementKey.Equals(GOLDMASTERCROWN))
		{
            _playerData.CrownType = 7;
            CrownType = Player.CrownColor.MasterGold;
        }
        else if (achievementKey.Equals(PLATINUMMASTERCROWN))
		{
            _playerData.CrownType = 8;
            CrownType = Player.CrownColor.MasterPlatine;
        }
    }
		
	/// <summary>
	/// Saves the player data.
	/// </summary>
	private void SavePlayerData()
	{
		// Binary stuff
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream file = File.Open(_playerDataFilePath, FileMode.OpenOrCreate);
		
		// Rewrites the whole PlayerData on each call, so callers need not track which fields
		// changed.
		formatter.Serialize(file, _playerData);
		file.Close();
	}
	
	/// <summary>
	/// Loads the player data.
	/// </summary>
	private void LoadPlayerData()
	{
		if (File.Exists(_playerDataFilePath))
		{
			// Binary stuff
			BinaryFormatter formatter = new BinaryFormatter();
			// The binder makes Deserialize throw SerializationException for any type outside
			// PlayerData, List<string>, string and string[]; nothing here catches it, so it leaves
			// the constructor and Instance.
			formatter.Binder = new PlayerDataBinder();
			using (FileStream file = File.Open(_playerDataFilePath, FileMode.Open))
			{
				_playerData = formatter.Deserialize(file) as PlayerData;
			}
		}
		else
		{
			// Without a file, play starts from zeroed counters and an empty achievement list.
			_playerData = new PlayerData ();
		}
	}

	public void UpdateData(int obstacles, int jumps, int breaks, int deaths)
	{
		// One run's counts come in: lifetime totals grow by them and are tested against tiered
		// thresholds, while crown, break and jump achievements test the run's own numbers.
		if (GameManager.Instance.GameMode == GameManager.GameType.GAME)
		{
			_playerData.ObstacleCount += obstacles;
			_playerData.JumpCount += jumps;
			// DASH IT BREAK IT
			_playerData.BreakCount += breaks;
			// PLATINUM PHOENIX
			_playerData.DeathCount += deaths;

			// First Time
            if (_playerData.ObstacleCount >= 1000)
			{
				// Each lifetime chain is else-if, so only the highest reached tier is reported per
				// call; at 150 lifetime obstacles only TEENDRAGON is reported, and BABYDRAGON only
				// by calls made while the total was 10 to 99.
				CompleteAchievement(ELITEDRAGON);
			}
            else if (_playerData.ObstacleCount >= 100)
			{
				CompleteAchievement(TEENDRAGON);
			}
            else if (_playerData.ObstacleCount >= 10)
			{
				CompleteAchievement(BABYDRAGON);
			}

			// PLATINUM PHOENIX
			if (_playerData.DeathCount >= 300)
			{
                CompleteAchievement(PLATINUMPHOENIX);
			}
            else if  (_playerData.DeathCount >= 150)
			{
                CompleteAchievement(DEATHISMYFRIEND);
			}
            else if  (_playerData.DeathCount >= 50)
			{
                CompleteAchievement(TRYHARDER);
			}
            else if (_playerData.DeathCount >= 10)
			{
                CompleteAchievement(REBIRTH);
            }

			// DASH IT BREAK IT
			if (_playerData.BreakCount >= 1000)
			{
                CompleteAchievement(DASHITBREAKIT);
			}
            else if (_playerData.BreakCount >= 100)
			{
                CompleteAchievement(SERIALBREAKER);
			}
            else if (_playerData.BreakCount >= 10)
            {
				CompleteAchievement(HOOLIGAN);
            }

            // Jumps
            if (_playerData.JumpCount >= 10000)
            {
                CompleteAchievement(MASTERKANGAROO);
            }
            else if (_playerData.JumpCount >= 5000)
            {
                CompleteAchievement(POGOSTICK);
            }
            else if (_playerData.JumpCount >= 1000)
            {
                CompleteAchievement(JUMPSTYLE);
            }

			// CROWNS
			if (obstacles >= 40)
			{
				// Crown checks are separate ifs on this run's obstacles, so every lower crown is
				// reported too; 70 obstacles reports bronze, silver and gold. These thresholds
				// match the best scores set in CheckAchievements.
				CompleteAchievement(BRONZECROWN);
			}
			if (obstacles >= 50)
			{
				CompleteAchievement(SILVERCROWN);
			}
			if (obstacles >= 65)
			{
				CompleteAchievement(GOLDCROWN);
			}
			if (obstacles >= 80)
			{
				CompleteAchievement(PLATINUMCROWN);
			}

			if (obstacles >= 100)
			{
				CompleteAchievement(BRONZEMASTERCROWN);
			}
			if (obstacles >= 125)
			{
				CompleteAchievement(SILVERMASTERCROWN);
			}
			if (obstacles >= 150)
			{
				CompleteAchievement(GOLDMASTERCROWN);
			}
			if (obstacles >= 200)
			{
				CompleteAchievement(PLATINUMMASTERCROWN);
			}

			// SPECIAL
			if (breaks >= 5)
			{
				// Single-run break counts, also cumulative across tiers: 30 breaks reports
				// ILOVEBASHING, HEADBANGER and KNUCKLEHEAD.
				CompleteAchievement(ILOVEBASHING);
			}
			if (breaks >= 10)
			{
				CompleteAchievement(HEADBANGER);
			}
			if (breaks >= 30)
			{
				CompleteAchievement(KNUCKLEHEAD);
			}
			if (breaks >= 50)
			{
				CompleteAchievement(NATUREKILLER);
			}

			if (jumps == 0)
			{
				// Any GAME run that ends with no jump at all reports SUICIDE, whatever its
				// obstacle count.
				CompleteAchievement(SUICIDE);
			}

			if (obstacles < 10)
			{
				// Ten short runs must come in an unbroken row; the counter then restarts, so NOOB
				// is reported again every ten such runs until it is recorded.
				_noobDeaths++;
				if (_noobDeaths >= 10)
				{
					_noobDeaths = 0;
					CompleteAchievement(NOOB);
				}
			}
            else
            {
                // A run of 10 or more obstacles breaks the row.
                _noobDeaths = 0;
            }

		}
		else
		{
			// Training
		}
		// Runs in training mode too, where no counter changed.
		SavePlayerData();
	}

	[Serializable]
	private class PlayerData
	{
		/// <summary>
		/// A new field whose type PlayerDataBinder does not map makes loading any file that
		/// contains it throw.
		/// </summary>
		public int ObstacleCount;
		public int JumpCount;
		public int BreakCount;
		public int DeathCount;
        /// <summary>
        /// 0 until a crown is assigned; AssignCrown writes 1 to 8.
        /// </summary>
        public int CrownType;
		public List<string> AchievementsDone;
		
		public PlayerData()
		{
			ObstacleCount = 0;
			JumpCount = 0;
			BreakCount = 0;
			DeathCount = 0;
            CrownType = 0;
			AchievementsDone = new List<string>();
		}
	}

	/// <summary>
	/// Restricts the types read from the player data file to the ones it is made of.
	/// </summary>
	private sealed class PlayerDataBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// FullName of this nested type includes the enclosing class, as
			// AchievementManager+PlayerData, matching the name the formatter writes.
			if (typeName == typeof(PlayerData).FullName)
			{
				return typeof(PlayerData);
			}
			// Generic type names carry assembly-qualified arguments, so only the prefix up to the
			// element type is compared.
			if (typeName.StartsWith("System.Collections.Generic.List`1[[System.String,", StringComparison.Ordinal))
			{
				return typeof(List<string>);
			}
			if (typeName == "System.String")
			{
				return typeof(string);
			}
			// string[] appears because List<string> is serialized together with its internal item
			// array.
			if (typeName == "System.String[]")
			{
				return typeof(string[]);
			}
			throw new SerializationException("Unexpected type in player data: " + typeName);
		}
	}
}
