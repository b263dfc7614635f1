using UnityEngine;

/// <summary>
/// Plays the scene's sound effects.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance { get; private set; }

	/// <summary>
	/// The scene's effect clips, found by name.
	/// </summary>
	public AudioClip[] Effects;

	private AudioSource _audioSource;

	public void Awake()
	{
		Instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the named clip once, at a slightly random pitch so repeats don't sound the same.
	/// </summary>
	public void PlayEffectRandomPitch(string effectName)
	{
		_audioSource.pitch = Random.Range(0.9f, 1.1f);
		_audioSource.PlayOneShot(System.Array.Find(Effects, clip => clip.name == effectName));
	}
}
