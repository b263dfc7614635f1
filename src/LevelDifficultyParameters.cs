using System;
using UnityEngine;

/// <summary>
/// Holder class for level parameters.
/// </summary>
[Serializable]
public class LevelDifficultyParameters
{
	/// <summary>
	/// Unity stores enum fields by numeric value, so inserting or reordering members changes the
	/// meaning of pattern types already saved in assets.
	/// </summary>
	public enum PatternType
	{
		/// <summary>
		/// None is also the result GetPatternTypeForString gives for an unrecognized name.
		/// </summary>
		None,
		Top,
		Bottom,
		Double,
		DoubleBreakable,
		BottomTop,
		TopRandom,
		BottomRandom,
		ChainDouble,
		ChainDoubleBreakable,
		Stairs,
		StairsFallDashJump,
		StableTop,
		StableBottom,
		StableCenter,
		DashJumpDashBreakable,
		FallDashJump,
		FallingDashes,
		EasyUnregular,
		MediumUnregular,
		HardUnregular
	}

	/// <summary>
	/// A PatternEntry is composed of a PatternType and a number of obstacles.
	/// </summary>
	[Serializable]
	public class PatternEntry
	{
		public int NumberOfObstacles;
		public PatternType PatternType;
	}

	/// <summary>
	/// The list of PatternType entries.
	/// </summary>
	public PatternEntry[] LevelDifficultyObstacles;

	/// <summary>
	/// Determines if the level should generate a first obstacle that requires a jump from the bottom first, or the last top otherwise.
	/// </summary>
	public bool FirstTop;

	/// <summary>
	/// Random level.
	/// </summary>
	public bool RandomLevel = true;
	
	/// <summary>
	/// The player max speed.
	/// </summary>
	public float PlayerMaxSpeed = 8.0f;

	/// <summary>
	/// The distance between patterns.
	/// </summary>
	public float DistanceBettweenPatterns = 10.0f;

	/// <summary>
	/// The max height difference between two obstacles.
	/// </summary>
	public float MaxHeightDifferenceBetweenTwoObstacles = 3.0f;

	/// <summary>
	/// The min height difference between two obstacles.
	/// </summary>
	public float MinHeightDifferenceBetweenTwoObstacles = 1.0f;

	/// <summary>
	/// Convert a string to PatternType.
	/// </summary>
	/// <returns>The pattern type for the given string.</returns>
	/// <param name="patternName">The string identifier for the PatternType.</param>
	public static PatternType GetPatternTypeForString(String patternName)
	{
		// Each string must equal the enum member name exactly. The comparison is ordinal and
		// case-sensitive, so "bottom" yields None. A null name throws NullReferenceException.
		if (patternName.Equals("Bottom"))
		{
			return PatternType.Bottom;
		}
		else if (patternName.Equals("BottomRandom"))
		{
			return PatternType.BottomRandom;
		}
		else if (patternName.Equals("BottomTop"))
		{
			return PatternType.BottomTop;
		}
		else if (patternName.Equals("ChainDouble"))
		{
			return PatternType.ChainDouble;
		}
		else if (patternName.Equals("ChainDoubleBreakable"))
		{
			return PatternType.ChainDoubleBreakable;
		}
		else if (patternName.Equals("Double"))
		{
			return PatternType.Double;
		}
		else if (patternName.Equals("DoubleBreakable"))
		{
			return PatternType.DoubleBreakable;
		}
		else if (patternName.Equals("Stairs"))
		{
			return PatternType.Stairs;
		}
		else if (patternName.Equals("StairsFallDashJump"))
		{
			return PatternType.StairsFallDashJump;
		}
		else if (patternName.Equals("Top"))
		{
			return PatternType.Top;
		}
		else if (patternName.Equals("TopRandom"))
		{
			return PatternType.TopRandom;
		}
		else if (patternName.Equals("StableTop"))
		{
			return PatternType.StableTop;
		}
		else if (patternName.Equals("StableBottom"))
		{
			return PatternType.StableBottom;
		}
		else if (patternName.Equals("StableCenter"))
		{
			return PatternType.StableCenter;
		}
		else if (patternName.Equals("DashJumpDashBreakable"))
		{
			return PatternType.DashJumpDashBreakable;
		}
		else if (patternName.Equals("FallDashJump"))
		{
			return PatternType.FallDashJump;
		}
		else if (patternName.Equals("FallingDashes"))
		{
			return PatternType.FallingDashes;
		}
		else if (patternName.Equals("EasyUnregular"))
		{
			return PatternType.EasyUnregular;
		}
		else if (patternName.Equals("MediumUnregular"))
		{
			return PatternType.MediumUnregular;
		}
		else if (patternName.Equals("HardUnregular"))
		{
			return PatternType.HardUnregular;
		}
		else
		{
			// Any other name, including an empty one, maps to None rather than throwing.
			return PatternType.None;
		}
	}	 
}
