/*
 * Holds the user's settings (language, resolution, fullscreen, three volume levels and dialogue
 * options) as a serializable object that TG_SaveLoadManager writes to and reads from a plain JSON
 * file. Field initializers give a new instance volumes of 0.8, fullscreen on and the default
 * dialogue speed. The copy constructor is used whenever the manager saves or replaces the active
 * settings.
 */
using UnityEngine;

[System.Serializable]
public class TG_SettingData {

	[SerializeField] private string currentLanguage;
	[SerializeField] private string resolutionString;

	[SerializeField] private bool fullScreen = true;
	public string CurrentLanguage { get { return currentLanguage; } set { currentLanguage = value; } }
	public string ResolutionString { get { return resolutionString; } set { resolutionString = value; } }
	public bool FullScreen { get { return fullScreen; } set { fullScreen = value; } }

	[SerializeField] private float sFXVolume = 0.8f;
	[SerializeField] private float bGMVolume = 0.8f;
	[SerializeField] private float ambienceVolume = 0.8f;
	public float SFXVolume { get { return sFXVolume; } set { sFXVolume = value; } }
	public float BGMVolume { get { return bGMVolume; } set { bGMVolume = value; } }
	public float AmbienceVolume { get { return ambienceVolume; } set { ambienceVolume = value; } }

	[SerializeField] private bool autoDialogue;
	public bool AutoDialogue { get { return autoDialogue; } set { autoDialogue = value; } }

	[SerializeField] private bool skipAllText;
	public bool SkipAllText { get { return skipAllText; } set { skipAllText = value; } }

	[SerializeField] private DialogueSpeed dialogueSpeed = global::DialogueSpeed.DEFAULT;
	public DialogueSpeed DialogueSpeed { get { return dialogueSpeed; } set { dialogueSpeed = value; } }

	[SerializeField] private string buildVersion;

	public TG_SettingData() { }
	/// <summary>
	/// Copies every field listed here; buildVersion is not among them, so copies leave it unset.
	/// </summary>
	public TG_SettingData(TG_SettingData saveUserData) {
		this.currentLanguage = saveUserData.currentLanguage;
		this.resolutionString = saveUserData.resolutionString;
		this.fullScreen = saveUserData.fullScreen;
		this.sFXVolume = saveUserData.sFXVolume;
		this.bGMVolume = saveUserData.bGMVolume;
		this.ambienceVolume = saveUserData.ambienceVolume;
		this.autoDialogue = saveUserData.autoDialogue;
		this.skipAllText = saveUserData.skipAllText;
		this.dialogueSpeed = saveUserData.dialogueSpeed;
	}
}
