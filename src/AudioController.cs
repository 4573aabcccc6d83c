/*
 * Keeps the global listener volume, the slider and the saved volume preference in step, and plays
 * short UI sounds; on start the saved volume, 1 if none is stored, is reapplied.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour {

	public AudioSource BGM;
	public AudioSource ButtonClick;
	public AudioSource InvalidButtonClick;
	public AudioSource HealthPostiveSound;
	public AudioSource HealthNegitiveSound;

	public Slider MusicSlider;

	void Start ()
	{
		OnAudioValueChange(PlayerPrefs.GetFloat("AudioVolume",1));
	}
	public void OnAudioValueChange(float Value)
	{
		AudioListener.volume = Value;
		MusicSlider.value = Value;
		PlayerPrefs.SetFloat("AudioVolume",Value);
	}
	public void ResetAudio()
	{
		// Sets only the slider and the stored value; AudioListener.volume is not changed here.
		MusicSlider.value = 1;
		PlayerPrefs.SetFloat("AudioVolume", 1);
	}
	public void PlayButtonClickSound()
	{
		ButtonClick.Play ();
	}
	public void PlayInvalidClickSound()
	{
		InvalidButtonClick.Play ();
	}
}
