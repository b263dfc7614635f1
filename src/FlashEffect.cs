/*
 * Camera image effect that briefly tints the rendered frame. Flash enables the component and
 * resets the timers. Update computes a strength each frame and writes it to the material's
 * _FlashIntensity, and OnRenderImage blits through that material only while a flash runs. With a
 * positive frequency the strength flickers between random values; otherwise it fades linearly.
 * When the duration ends the component disables itself, which stops Update and OnRenderImage until
 * the next Flash.
 */
using UnityEngine;

[RequireComponent(typeof (Camera))]
public class FlashEffect : MonoBehaviour
{
    private float _flashDuration = .2f;
    private float _flashIntensity;
    private bool _isFlashing;
    private float _elapsedFlashTime;

    private float _flashFrequency;
    private float _elapsedFlickeringTime;
    private float _flickerValue;

    private Material _material;

    public void Start()
    {
        Shader shader = Shader.Find("Hidden/FlashFX");
        _material = new Material(shader); 
    }

    public void Update()
    {
        if(_isFlashing)
        {
            if(_elapsedFlashTime < _flashDuration)
            {
                _elapsedFlashTime += Time.deltaTime;

                float amount = _elapsedFlashTime/_flashDuration;

                float flashAmount = 0f;

                if(_flashFrequency > 0f)
                {
                    _elapsedFlickeringTime -= Time.deltaTime;

                    // Same curve as the camera shake: full strength for the first 75% of the
                    // flash, then down to 0. New random values are drawn only while damper is
                    // above 0.9, before 77.5% of the duration; after that the last value is held
                    // and only scaled down.
                    float damper = 1.0f - Mathf.Clamp(4.0f*amount-3.0f, 0.0f, 1.0f);

                    flashAmount = _flickerValue;

                    if(damper > 0.9f && _elapsedFlickeringTime <= 0f)
                    {
                        flashAmount = _flickerValue = UnityEngine.Random.value;
                        // Each random value is held for frequency seconds; the timer starts at 0,
                        // so the first frame always draws one.
                        _elapsedFlickeringTime = _flashFrequency;
                    }

                    flashAmount *= _flashIntensity*damper;
                }
                else 
                {
                    // Linear fade: intensity 0.8 at half the duration gives 0.4.
                    flashAmount = _flashIntensity - (_flashIntensity*amount);
                }

                _material.SetFloat("_FlashIntensity", flashAmount);
            }
            else 
            {
                _isFlashing = false;
                enabled = false;
            }
        }
    }

    public void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        if(_isFlashing == false)
        {
            Graphics.Blit(source, destination);
        }
        else 
        {
            Graphics.Blit (source, destination, _material);
        }
    }

    public void Flash(float duration, float intensity, float frequency)
    {
        enabled = true;
        _isFlashing = true;
        _flashDuration = duration;
        _flashIntensity = intensity;
        _elapsedFlashTime = 0f;

        _flashFrequency = frequency;
        _elapsedFlickeringTime = 0f;
    }
}
