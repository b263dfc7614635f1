// Stand-in for the ads network: showing an interstitial is logged.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show()
		{
			Debug.Log("Ads: interstitial shown");
		}
	}
}
