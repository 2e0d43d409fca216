using UnityEngine;
using Lean.Localization;
using UnityEngine.SceneManagement;
using TMPro;

public class VsyncFpsType : MonoBehaviour
{
	//The option is used for the 5 qualitysettings
	public int vsyncOption = 2;
	public int totalOptions = 5;

	//The array for the text of the display of qualitysettings
	string[] VsyncOptionNames = {"Vsync 1", "Vsync 2", "Default", "60 fps", "120 fps"};

	[SerializeField]
	TMP_Text display;

	public static VsyncFpsType Instance;

	#region At Awake
	public void Awake()
	{
		//If there already is another qualitysettings instance, this object is destroyed
		if(Instance != null && Instance != this)
		{
			Destroy(this.gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(this.gameObject);
		LoadVsyncOption();
		UpdateText();
	}
	#endregion

	#region Pass through qualitysettings
	//Pass through the list of qualitysettings options
	public void NextVsyncOption()
	{
		vsyncOption += 1;
		if(vsyncOption >= totalOptions)
		{
			vsyncOption = 0;
		}
		SaveVsyncOption();
		UpdateText();
	}
    public void PrevVsyncOption()
	{
		vsyncOption -= 1;
		if(vsyncOption < 0)
		{
			vsyncOption = totalOptions - 1;
		}
		SaveVsyncOption();
		UpdateText();
	}
	#endregion

	#region Update text
	public void UpdateText()
	{
		//display the text on the setting display
		display.text = LeanLocalization.GetTranslationText(VsyncOptionNames[vsyncOption]);
	}
	#endregion

    #region Changing qualitysetting
    //Changes the qualitysetting according to the current option
    public void ApplySettings()
	{
		switch(vsyncOption)
		{
			case 0:
                QualitySettings.vSyncCount = 1;
                Application.targetFrameRate = -1;
                break;
			case 1:
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = -1;
                break;
			case 2:
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = -1;
                break;
			case 3:
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = 60;
                break;
			case 4:
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = 120;
                break;
		}
	}
	#endregion

	#region Load/Save currently selected qualitysetting
	public void SaveVsyncOption()
	{
		ApplySettings();
		PlayerPrefs.SetInt("vsyncOption", vsyncOption);
	}
	public void LoadVsyncOption()
	{
		if(PlayerPrefs.HasKey("vsyncOption"))
		{
			 vsyncOption = PlayerPrefs.GetInt("vsyncOption", vsyncOption);
		}

		ApplySettings();
	}
	#endregion
}
