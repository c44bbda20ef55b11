// Plays the host's part for the main menu: builds what MenuScene holds, runs frames and prints what a player
// would see, then starts chapter one through the loading screen. The optional argument is the folder used as
// persistentDataPath.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

if (args.Length > 0)
{
    UnityHost.PersistentDataPath = Path.GetFullPath(args[0]);
}
Directory.CreateDirectory(Application.persistentDataPath);
string save = Path.Combine(Application.persistentDataPath, "gamesave.save");
bool saveFound = File.Exists(save);

MenuScene scene = MenuScene.Build();
UnityHost.Run(0.5f);
Console.WriteLine($"save: {save} ({(saveFound ? "read" : "created")})");
Console.WriteLine($"chapter two button: {(scene.chapterTwoButton.interactable ? "on" : "off")}");
Console.WriteLine($"chapter three button: {(scene.chapterThreeButton.interactable ? "on" : "off")}");
Console.WriteLine($"screen: {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full screen" : "")}");

// the options panel reads the settings from the prefs when it first shows
scene.menu.RunShowOptions();
UnityHost.Run(1.2f);
PlayerSettings settings = scene.settings;
Console.WriteLine($"settings: hide tutorials {MenuScene.Control<Toggle>(settings, "TutorialToggle").isOn}, "
    + $"invert Y {MenuScene.Control<Toggle>(settings, "InvertYToggle").isOn}, "
    + $"effects {MenuScene.Control<Slider>(settings, "SoundEffectSlider").value}, "
    + $"voice {MenuScene.Control<Slider>(settings, "VoiceSlider").value}, "
    + $"sensitivity {MenuScene.Control<Slider>(settings, "SensitivitySlider").value}, "
    + $"resolution {MenuScene.Control<TMP_Dropdown>(settings, "ResolutionDropdown").value}");
scene.menu.RunHideOptions();
UnityHost.Run(1.2f);

// press Chapter One as its button would, then wait for the loading screen to close
scene.menu.StartChapterOne();
Transform display = scene.loader.transform.GetChild(0).GetChild(1);
for (int frames = 0; frames < 100 && scene.loader.transform.GetChild(0).gameObject.activeSelf; frames++)
{
    UnityHost.Frame();
}
Console.WriteLine($"loading screen: {display.GetChild(0).GetComponent<TextMeshProUGUI>().text} - "
    + $"{display.GetChild(2).GetComponent<TextMeshProUGUI>().text}, progress {display.GetChild(7).GetComponent<Slider>().value}");
Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
