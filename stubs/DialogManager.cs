// Stand-in for the native dialog plugin (device UI). It holds the open dialog and logs it; the
// host or a test answers it as a tap on the device's button would.
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	private Action<bool> _callback;

	public static DialogManager Instance { get; private set; }

	/// <summary>
	/// The open dialog as "title: message [buttons]", or null.
	/// </summary>
	public string OpenDialog { get; private set; }

	public void Awake()
	{
		Instance = this;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		Open(title + ": " + message + " [yes/no]", callback);
	}

	public void ShowSubmitDialog(string title, string message, Action<bool> callback)
	{
		Open(title + ": " + message + " [ok]", callback);
	}

	/// <summary>
	/// Closes the open dialog and hands the tapped button to its callback.
	/// </summary>
	public void Answer(bool result)
	{
		Action<bool> callback = _callback;
		_callback = null;
		OpenDialog = null;
		if (callback != null)
		{
			callback(result);
		}
	}

	private void Open(string dialog, Action<bool> callback)
	{
		OpenDialog = dialog;
		_callback = callback;
		Debug.Log("Dialog: " + dialog);
	}
}
