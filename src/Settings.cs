using UnityEngine;

/// <summary>
/// Members serve as PlayerPrefs keys through ToString(), so renaming one changes its key.
/// </summary>
public enum Settings
{
    //Booleans
    hideTutorials,
    invertYAxis,

    //Sliders
    lookSensitivity, 
    voiceVolume, 
    soundEffectVolume,

    //For Boxes
    resolution
}
