using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Applies the saved volume settings to the audio mixer.
/// </summary>
public class SetVolumes : MonoBehaviour
{
    // access to the world audio mixer
    public AudioMixer mixer;

    // executed whevever a scene loads
    public void Start()
    {
        // initializes levels of each
        SetVoiceLevel();
        // Runs in every scene that has this script.
        SetEffectsLevel();
    }

    // gets the value of the slider to determine volume level
    public void SetVoiceLevel()
    {
        // a missing pref reads as the settings menu's default of 0.5, not 0
        float sliderValue = PlayerPrefs.GetFloat("voiceVolume", 0.5f);
        // Turns a 0 to 1 slider into decibels: 1 gives 0 dB, 0.5 about -6 dB, 0.1 -20 dB; 0 gives
        // negative infinity.
        mixer.SetFloat("VoiceVol", Mathf.Log10(sliderValue) * 20);
    }

    // gets the value of the slider to determine volume level
    public void SetEffectsLevel()
    {
        float sliderValue = PlayerPrefs.GetFloat("soundEffectVolume", 0.5f);
        mixer.SetFloat("EffectsVol", Mathf.Log10(sliderValue) * 20);
    }
}
