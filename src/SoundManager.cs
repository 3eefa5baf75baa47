/*
 * Single-channel music player. Start adds one AudioSource. play resets its volume and starts a
 * clip. fade begins a timed fade that Update runs down to silence before stopping the source. stop
 * halts at once and cancels a fade. OnGUI buttons exercise play, fade and stop with the inspector
 * fields.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private float currentVolume = 1f;
	
	private AudioSource music_channel;
	
	private bool isFading = false;
	private float fadeDuration;
	private float fadeCurrentDuration;
	public float testFadeDuration = 0.8f;
	
	public AudioClip testMusic;
	
	// Use this for initialization
	void Start () 
	{
		// play, fade and stop all use this source, so none of them may be called before Start has
		// run.
		music_channel = addAudioSource();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isFading)
		{
			fadeCurrentDuration += Time.deltaTime;
			if(fadeCurrentDuration >= fadeDuration)
			{
				fadeCurrentDuration = fadeDuration;
				isFading = false;
				music_channel.Stop();
			}
			// Volume falls linearly from currentVolume to 0. With a 0.8 s fade and volume 1, it is
			// 0.5 after 0.4 s. On the last frame, elapsed time is clamped so the volume lands
			// exactly on 0.
			music_channel.volume = Mathf.Lerp(currentVolume, 0f, fadeCurrentDuration / fadeDuration);
		}
	}
	
	/// <summary>
	/// Each call adds a further AudioSource to this GameObject.
	/// </summary>
	public AudioSource addAudioSource()
	{
		AudioSource audioSource = this.gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		return audioSource;
	}

	public void play(AudioClip clip)
	{
		// Restores the volume, because a completed fade leaves the source at 0.
		music_channel.volume = currentVolume;
		music_channel.clip = clip;
		music_channel.Play();
	}
	
	/// <summary>
	/// The fade always starts from currentVolume, so calling this mid-fade jumps the volume back
	/// up.
	/// </summary>
	public void fade(float p_duration)
	{
		isFading = true;
		fadeDuration = p_duration;
		fadeCurrentDuration = 0;
	}
	
	public void stop(float p_duration)
	{
		music_channel.Stop();
		fadeCurrentDuration = 0;
		isFading = false;
	}
	
	void OnGUI()
	{
		if(GUI.Button(new Rect(0, 0, 100, 50), "play test"))
		{
			play(testMusic);
		}
		
		if(GUI.Button(new Rect(0, 100, 100, 50), "fade test"))
		{
			fade(testFadeDuration);
		}
		
		if(GUI.Button(new Rect(0, 200, 100, 50), "stop test"))
		{
			music_channel.Stop();
		}
	}
}
