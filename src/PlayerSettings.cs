using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Loads and saves the settings menu values in PlayerPrefs; every change is saved straight away.
/// </summary>
public class PlayerSettings : MonoBehaviour
{
    [SerializeField] private Toggle TutorialToggle;
    [SerializeField] private Toggle InvertYToggle;
    [SerializeField] private Slider SoundEffectSlider;
    [SerializeField] private Slider VoiceSlider;
    [SerializeField] private Slider SensitivitySlider;
    [SerializeField] private TMP_Dropdown ResolutionDropdown;

    public void Start()
    {
        // initialise player prefs
        InitToggleBool("hideTutorials", TutorialToggle);
        InitToggleBool("invertYAxis", InvertYToggle);
        InitSliderFloat("soundEffectVolume", SoundEffectSlider);
        InitSliderFloat("voiceVolume", VoiceSlider);
        InitSliderFloat("lookSensitivity", SensitivitySlider);
        InitDropDownInt("resolution", ResolutionDropdown);
    }

    /// <summary>
    /// Missing keys are written with defaults so other scripts reading them get the same values as
    /// the menu.
    /// </summary>
    public void InitToggleBool(string prefName, Toggle toggle)
    {
        // if pref doesn't exist, create it and turn toggle off
        if (!PlayerPrefs.HasKey(prefName))
        {
            PlayerPrefs.SetInt(prefName, 0);
            // SetIsOnWithoutNotify stops the change handlers firing and saving again during setup.
            toggle.SetIsOnWithoutNotify(false);
            PlayerPrefs.Save();
        }
        else
        {
            // if pref is off, turn the toggle off
            if (PlayerPrefs.GetInt(prefName) == 0)
            {                
                toggle.SetIsOnWithoutNotify(false);
            }
            else
            {
                // if pref is on, turn the toggle on
                toggle.SetIsOnWithoutNotify(true);
            }
        }
    }

    public void InitSliderFloat(string prefName, Slider slider)
    {
        // if pref doesn't exist, create it and set slider to middle
        if (!PlayerPrefs.HasKey(prefName))
        {
            // Default of 0.5 keeps the volume above 0, so the mixer log stays finite, and gives
            // half look sensitivity.
            PlayerPrefs.SetFloat(prefName, 0.5f);
            slider.value = 0.5f;
            PlayerPrefs.Save();
        }
        else
        {
            // if the pref exists, set the slider position to the pref position
            slider.value = PlayerPrefs.GetFloat(prefName);
        }
    }

    public void InitDropDownInt(string prefName, TMP_Dropdown dropdown)
    {        
        // if pref doesn't exist, create it and set the dropdown to 720p
        if (!PlayerPrefs.HasKey(prefName))
        {
            // Index 2 selects 1280x720 in SetResolution.
            PlayerPrefs.SetInt(prefName, 2);
            // Setting dropdown.value may fire its change event, which calls SetResolution if that
            // is wired up.
            dropdown.value = 2;
            PlayerPrefs.Save();
        }
        else
        {
            // if the pref exists, set the dropdown to the pref value
            dropdown.value = PlayerPrefs.GetInt(prefName);
        }
    }

    public void ToggleShowTutorials()
    {
        // if the toggle is turned on, hide tutorials
        if (TutorialToggle.isOn)
        {
            PlayerPrefs.SetInt("hideTutorials", 1);
            PlayerPrefs.Save();
        }
        else // turn the pref off
        {
            PlayerPrefs.SetInt("hideTutorials", 0);            
            PlayerPrefs.Save();
        }
    }

    public void ToggleInvertYAxis()
    {
        // if the toggle is turned on, invert Y axis
        if (InvertYToggle.isOn)
        {
            PlayerPrefs.SetInt("invertYAxis", 1);
            PlayerPrefs.Save();
        }
        else // turn the pref off
        {
            PlayerPrefs.SetInt("invertYAxis", 0);
            PlayerPrefs.Save();
        }
    }

    public void SetSoundEffectVolume(float sliderValue)
    {
        // apply the slider value to the pref
        PlayerPrefs.SetFloat("soundEffectVolume", sliderValue);
        PlayerPrefs.Save();
    }

    public void SetVoiceVolume(float sliderValue)
    {
        // apply the slider value to the pref
        PlayerPrefs.SetFloat("voiceVolume", sliderValue);
        PlayerPrefs.Save();
    }

    public void SetLookSensitivity(float sliderValue)
    {
        // apply the slider value to the pref
        PlayerPrefs.SetFloat("lookSensitivity", sliderValue);
        PlayerPrefs.Save();
    }

    public void SetResolution()
    {
        // get the dropdown value (resolution)
        int resolution = ResolutionDropdown.value;
        // set the pref based on the dropdown value
        PlayerPrefs.SetInt("resolution", resolution);
        PlayerPrefs.Save();

        // set the window resolution based on the dropdown value
        if (resolution == 0)
        {
            Screen.SetResolution(1920, 1080, true);
        }
        else if (resolution == 1)
        {
            Screen.SetResolution(1366, 768, true);
        }
        else if (resolution == 2)
        {
            Screen.SetResolution(1280, 720, true);
        }
    }

    // debug methods for testing player prefs
    public void logInt(string prefName)
    {
        Debug.Log($"Debug: set int value of {prefName} to {PlayerPrefs.GetInt(prefName)}");
    }

    public void logFloat(string prefName)
    {
        Debug.Log($"Debug: set float value of {prefName} to {PlayerPrefs.GetFloat(prefName)}");
    }
}
