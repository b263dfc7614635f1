using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits in the GameLoader scene and loads the scene of the chosen game mode.
/// </summary>
public class GameLoader : MonoBehaviour
{
	public void Start()
	{
		if (GameManager.Instance.GameMode == GameManager.GameType.TRAINING)
		{
			SceneManager.LoadScene("Training");
		}
		else
		{
			SceneManager.LoadScene("Game");
		}
	}
}
