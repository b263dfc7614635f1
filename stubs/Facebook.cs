// Stand-in for the Facebook SDK. Init and Login succeed at once; Feed logs the post it was given.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isGameShown);

	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public FBResult(string error)
	{
		Error = error;
	}

	public string Error { get; private set; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		Debug.Log("Facebook: initialized");
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("Facebook: logged in for " + scope);
		IsLoggedIn = true;
		callback(new FBResult(null));
	}

	/// <summary>
	/// Only the link, description and picture are used. The callback always gets a null Error at
	/// once, whereas the SDK shows the user a share dialog that can fail or be cancelled.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Debug.Log("Facebook: feed post \"" + linkDescription + "\" " + link + " " + picture);
		callback(new FBResult(null));
	}
}
