/*
 * Options screen. On enable it loads sliders and the tutorial checkbox from GameData and attaches
 * its restore-purchase callbacks to StoreManager; it detaches them on disable. Slider callbacks
 * write straight into GameData, and Back saves the options before returning to the main menu.
 */
using UnityEngine;

public class OptionsUIState : UIState
{
    public GameObject loadingObject;

	/// <summary>
	/// Both restore callbacks show a localized message and hide the loading indicator that
	/// RestorePurchasesButtonPressed turned on.
	/// </summary>
	private void RestorePurchasesSuccessfulNotification()
	{
		UIManager.instance.messageUI.Show(Localization.instance.Get("RestorePurchasesSuccessful"),null);
		loadingObject.SetActiveRecursively(false);
	}
	
	private void RestorePurchasesFailedNotification(StoreManager.RestorePurchasesFailed failedReason, string errorMessage)
	{
		// The failure reason's enum name is used as the localization key.
		UIManager.instance.messageUI.Show(Localization.instance.Get(failedReason.ToString()),null);
		loadingObject.SetActiveRecursively(false);
	}
	
	private void OnEnable()
	{
		loadingObject.SetActiveRecursively(false);
		InitFields();
		// The callbacks are set only while this screen is enabled, so a restore that finishes
		// after leaving does not reach it.
		StoreManager.instance.restorePurchaseSuccessCallback = RestorePurchasesSuccessfulNotification;
		StoreManager.instance.restoreItemsFailedCallback     = RestorePurchasesFailedNotification;
	}
	
	private void OnDisable()
	{
		StoreManager.instance.restorePurchaseSuccessCallback = null;
		StoreManager.instance.restoreItemsFailedCallback     = null;
	}
	
	protected virtual void InitFields()
	{
		// Finds the sliders by child name, so renaming a child in the scene breaks this lookup.
		transform.FindChild("MusicSlider").GetComponent<UISlider>().sliderValue = GameData.instance.musicVolume;
		transform.FindChild("SoundSlider").GetComponent<UISlider>().sliderValue = GameData.instance.soundVolume;
		transform.FindChild("SensivitySlider").GetComponent<UISlider>().sliderValue = GameData.instance.controlSensivity;

        Transform tutorialObject = transform.FindChild("TutorialCheck");

        // The tutorial checkbox is optional. It is checked when tutorialDone is 0.
        if(tutorialObject != null)
        {
            tutorialObject.GetComponent<UICheckbox>().isChecked = GameData.instance.tutorialDone == 0;
        }
	}


	/// <summary>
	/// Volume and sensitivity changes are kept only in memory until this SaveOptions call.
	/// </summary>
	public virtual void BackButtonPressed(GameObject btn)
	{
		GameData.instance.SaveOptions();

		UIManager.instance.currentState = UIManager.instance.mainMenuUIState;
	}
	
	public void FacebookButtonPressed(GameObject btn)
	{
	}
	
	public void GameCenterButtonPressed(GameObject btn)
	{
	}
	
	public void MusicOffButtonPressed(GameObject btn)
	{
	}
	
	public void MusicFullButtonPressed(GameObject btn)
	{
	}
	
	public void SfxOffButtonPressed(GameObject btn)
	{
	}
	
	public void SfxFullButtonPressed(GameObject btn)
	{
	}
	
	public void SensivityMinButtonPressed(GameObject btn)
	{
	}
	
	public void SensivityMaxFullButtonPressed(GameObject btn)
	{
	}
	
	public void OnSoundSliderChange(float val)
	{
	    GameData.instance.soundVolume = val;
	}

	public void OnMusicSliderChange(float val)
	{
	    GameData.instance.musicVolume = val;
	}
	
	public void OnSensivitySliderChange(float val)
	{
		GameData.instance.controlSensivity = val;
	}

	public void RestorePurchasesButtonPressed(GameObject btn)
	{
		loadingObject.SetActiveRecursively(true);
		StoreManager.instance.RestorePurchases();
	}
	
	private void RestoreItemSuccedeed(string localStoreID)
	{
		GameObject[] chars = GameDirector.instance.characters;
		for(int i = 0; i < chars.Length; i++)
		{
			CharacterInfos ch = chars[i].GetComponent<CharacterInfos>();
			if(ch.storeItemID == localStoreID)
			{
				ch.unlocked = true;
				break;
			}
		}
		
		GameData.instance.Save();
	}

	public void OnTutorialCheckPressed(bool isChecked)
	{
	    // The inverse of InitFields: checked stores 0 and unchecked stores 1.
	    GameData.instance.tutorialDone = isChecked ? 0 : 1;
	}

}
