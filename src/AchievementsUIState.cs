/*
 * Shows a grid with one entry per achievement. Enabling first refreshes localized strings, then
 * asks SocialManager for the descriptions, and Fill builds one slot per description once they
 * arrive. Each slot takes its text and look from whether the local record of that achievement is
 * completed. Disabling destroys every slot, so each visit rebuilds the list from fresh data. The
 * back button returns to the social screen.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsUIState : UIState
{
	public UIGrid grid;
	public GameObject uiAchievementPrefab;

	private void OnEnable()
	{
		// The texts follow a language change made since the achievements were built.
		SocialManager.instance.RefreshLocalizedStringsIfNeeded();
		SocialManager.instance.LoadAchievementDescriptions(Fill);
	}

	private void OnDisable()
	{
		if(grid != null)
		{
			// DestroyImmediate removes the child at once, so index 0 is a new child on each pass.
			// With 3 children, the loop runs three times and empties the grid.
			for(int i = grid.transform.GetChildCount(); i > 0; i--)
			{
				DestroyImmediate(grid.transform.GetChild(0).gameObject);
			}
		}
	}

	public void BackButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.socialUIState;
	}

	void Fill(IAchievementDescription[] descriptions)
	{
		UIAchievement slot = null;
		IAchievementDescription desc;
		for(int i = 0; i < descriptions.Length; i++)
		{
			desc = descriptions[i];
			slot = (Instantiate(uiAchievementPrefab) as GameObject).GetComponent<UIAchievement>();
			// Zero-padding keeps the names in index order when compared as strings, e.g. 7 becomes
			// "00007" and 12 becomes "00012".
			slot.name = i.ToString("D5");
			slot.transform.parent = grid.transform;
			slot.transform.localScale = uiAchievementPrefab.transform.localScale;
			slot.transform.localPosition = new Vector3(0, 0, 1);
			slot.nameLabel.text = desc.title;

			if(SocialManager.instance.GetLocalAchievement(desc.id).completed)
			{
				slot.descriptionLabel.text = desc.achievedDescription;
				slot.Achieved();
			}
			else
			{
				slot.descriptionLabel.text = desc.unachievedDescription;
				slot.Unachieved();
			}
		}

		grid.Reposition();
	}
}
