/*
 * Serializable per-achievement settings; SocialManager keys them by localID and builds localized
 * texts and rewards from them.
 */
using UnityEngine;

[System.Serializable]
public class AchievementInfos {
	public string localID;
	public string gameCenterID;
	public string greeID;
	public string achievementGroup = string.Empty;
	public bool useGroupDescription;
	public float rewardValue;
	public string numericValue = string.Empty;
	public bool hidden;
}
