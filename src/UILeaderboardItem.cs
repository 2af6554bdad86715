/*
 * Fills one leaderboard row's rank, name and score labels, either from plain strings or from a
 * social-platform IScore.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UILeaderboardItem : MonoBehaviour {

  public UILabel positionLabel;
  public UILabel nicknameLabel;
  public UILabel scoreLabel;
  public Color playerColor = Color.green;

  private Color _startingColor;

  /*
   * MonoBehaviour callbacks
   */
  void Awake () {
    // The position label's colour at Awake is kept as the normal colour for rows that are not the
    // player's.
    _startingColor = positionLabel.color;
  }
	
  /*
   * Public functions
   */
  public void FillInfo(string position, string nickname, string score) {
    // This overload leaves the label colours as the last call set them.
    positionLabel.text = position;
    nicknameLabel.text = nickname;
    scoreLabel.text = score;
  }

  public void FillInfo(string username, IScore iscore, bool isPlayer) {
    positionLabel.text = iscore.rank.ToString();
    nicknameLabel.text = username;
    scoreLabel.text = iscore.formattedValue;

    if (isPlayer) {
      positionLabel.color = playerColor;
      nicknameLabel.color = playerColor;
      scoreLabel.color = playerColor;
    }
    else {
      positionLabel.color = _startingColor;
      nicknameLabel.color = _startingColor;
      scoreLabel.color = _startingColor;
    }
  }
}
