/// <summary>
/// Project-wide ids, keys and links. Replace the placeholders with the project's own values.
/// </summary>
public class Global
{
	public static string UnityProjectId = "YOUR_UNITY_PROJECT_ID";

	public static string WSKey = "YOUR_WS_KEY";

	public static string LeaderboardId = "YOUR_LEADERBOARD_ID";

	public static string ShareStoreUrl = "YOUR_SHARE_STORE_URL";

	public static string SharePictureUrl = "YOUR_SHARE_PICTURE_URL";

	public static string ZalvetiaUrl = "YOUR_STUDIO_WEBSITE_URL";

	public static string DimUrl = "YOUR_SECOND_STUDIO_WEBSITE_URL";

	public static string SylelixUrl = "YOUR_THIRD_WEBSITE_URL";
}
