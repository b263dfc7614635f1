/*
 * Debug overlay that counts frames and, once at least a second has passed, shows the count as FPS
 * and resets both counters. The difficulty label refreshes every frame. Start deactivates the
 * object outside debug mode, so Update never runs then.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugHandler : MonoBehaviour 
{
	public Text DifficultyText;
	public Text FPSText;

    private int _fps;
    private float _elapsedTime;

	// Use this for initialization
	public void Start () 
	{
        _elapsedTime = 0f;

		if(!GameManager.Instance.DebugMode)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	public void Update () 
	{
		_fps ++;
        _elapsedTime += Time.deltaTime;

		if(_elapsedTime >= 1f)
        {
			FPSText.text = "FPS : " + _fps.ToString();
            _fps = 0;
            _elapsedTime = 0f;
        }

		DifficultyText.text = "Difficulty : " + WorldPop.Instance.CurrentLevelDifficulty.ToString();
	}
}
