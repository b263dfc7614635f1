/*
 * Moves the camera each LateUpdate so it follows Player horizontally at a fixed height, then
 * applies an optional fading random shake on top. Shake sets the shake state, and PlayShake
 * advances it after the follow step. PlayShake remembers its X offset so the next LateUpdate can
 * remove it before following again. Y needs no such undo because it goes back to the starting
 * height every frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
    public Transform Player;
    public Vector2 Margin;
    public Vector2 Smoothing;
    public BoxCollider2D Bounds;

    /// <summary>
    /// Camera height captured in Start and restored every LateUpdate.
    /// </summary>
    private float _originalY;
    private bool _shakeEnabled;
    private float _shakeDuration;
    private float _elapsedShakeTime;

    private float _shakeMagnitude;
    private float _shakeOffsetX;


    public bool IsFollowing { get; set; }
    public bool IsSmoothing { get; set;}

	// Use this for initialization
	public void Start () 
    {
        IsFollowing = true;
        IsSmoothing = true;

        _originalY = transform.position.y;
	}
	
	// Update is called once per frame
    public void LateUpdate()
	{
        Vector3 pos = transform.position;
        // Last frame's horizontal shake is taken off, as Y is reset below.
        pos.x -= _shakeOffsetX;
        _shakeOffsetX = 0f;
        // orthographicSize is half the view height, so multiplying by the aspect ratio gives half
        // the visible width. backOffset is half of that, which puts the player a quarter of the
        // view width left of centre; for example, size 5 at 16:9 gives 8.89 and an offset of about
        // 4.44.
        float cameraWidth = GetComponent<Camera>().orthographicSize * ((float)Screen.width/Screen.height);
        float backOffset = cameraWidth/2f;

        if(IsFollowing)
        {
            if(IsSmoothing)
            {
                // Margin.x is a dead zone: the camera only eases toward its target once it is more
                // than Margin.x away, and then moves Smoothing.x*deltaTime of the gap each frame.
                if(Mathf.Abs(pos.x-(Player.position.x+backOffset)) > Margin.x)
                    pos.x = Mathf.Lerp(pos.x,Player.position.x+backOffset,Smoothing.x*Time.deltaTime);
            }
            else 
            {
                pos.x = Player.position.x+backOffset;
            }
        }

        pos.y = _originalY;

        transform.position = new Vector3(pos.x,pos.y,transform.position.z);
        PlayShake();
    }

    public void PlayShake()
    {
        if(_shakeEnabled)
        {
            if(_elapsedShakeTime < _shakeDuration)
            {
                _elapsedShakeTime += Time.deltaTime;

                float amount = _elapsedShakeTime/_shakeDuration;
                // damper stays 1 for the first 75% of the shake and then falls linearly to 0; at
                // amount 0.875, 4*0.875-3 is 0.5, which gives half the magnitude.
                float damper = 1.0f - Mathf.Clamp(4.0f*amount-3.0f, 0.0f, 1.0f);
                float offsetX = (Random.value*2.0f-1.0f);
                float offsetY = (Random.value*2.0f-1.0f);
                offsetX *= _shakeMagnitude*damper;
                offsetY *= _shakeMagnitude*damper;
                _shakeOffsetX = offsetX;

                Vector3 shakeAmount = transform.position;
                shakeAmount.x += offsetX;
                shakeAmount.y += offsetY;

                transform.position = shakeAmount;
            }
            else 
            {
                _shakeEnabled = false;
            }
        }
    }

    /// <summary>
    /// Calling again restarts the timer with the new values; a duration of 0 ends on the next
    /// PlayShake without moving the camera.
    /// </summary>
    public void Shake(float duration, float magnitude)
    {
        _shakeEnabled = true;
        _shakeDuration = duration;
        _shakeMagnitude = magnitude;

        _elapsedShakeTime = 0f;
    }
}
