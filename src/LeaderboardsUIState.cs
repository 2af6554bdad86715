/*
 * Shows a paged leaderboard. On enable it asks SocialManager for the scores in _range, using the
 * current user and time scopes. OnScoreLoaded stores the reply and rebuilds the grid from pooled
 * row items, plus Next and Previous buttons made with Instantiate. Clear empties the grid before
 * each load and on disable. The paging buttons shift _range.from and reload, and the scope toggles
 * change a scope and reload, but only once their shared gate has run out.
 */
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class LeaderboardsUIState : UIState
{
	private UserScope   _userScope;
	private TimeScope   _timeScope;
	
	private Range      	_range;
	
	public  UIDraggablePanel    panel;
	public UIGrid       grid;
	
	public  GameObject  loadingObject;
	
	public  GameObject  uiLeaderboardItemPrefab;
	public  GameObject  uiLeaderboardNextItemPrefab;
	public  GameObject  uiLeaderboardPrevItemPrefab;
	
	
	private IScore      _myScore;
	
	private LocalScore[] _scores;

	public GameObject playHavenCRLeaderboardOpen;

	/// <summary>
	/// All five toggle handlers share this counter. While it is above zero a call only decrements
	/// it, so the first five toggle events change nothing. It is reset only in Awake, not on each
	/// enable.
	/// </summary>
	private int _unlockWhenZero = 5;

	public int          rowsPerPage = 25;
    public int          rowsVisiblePerPage = 14;
    
    private void Awake()
    {
		_unlockWhenZero = 5;
		// Defines the request window: rowsPerPage rows starting at rank 1.
		_range.count = rowsPerPage;
		_range.from = 1;
	}

	private void OnEnable()
	{
		RefreshAndCenterAroundPlayer();

		if(playHavenCRLeaderboardOpen != null)
		{
			playHavenCRLeaderboardOpen.SendMessage("RequestPlayHavenContent");
		}
	}
	
	private void OnDisable()
	{
		Clear();
	}
	
	void Clear()
	{
		if(grid != null)
		{
			Transform child;
			// Counts down from the starting child count but always takes child 0, because
			// detaching a child shifts the others down. With 3 children, index 0 is removed three
			// times.
			for(int i = grid.transform.GetChildCount(); i > 0; i--)
			{
				child = grid.transform.GetChild(0);
				child.parent = null;
				if(child.GetComponent<UILeaderboardItem>() != null)
				{
					// A row gets the prefab's name back before it returns to the pool, replacing
					// the rank name RefreshScore gave it. A child without UILeaderboardItem is a
					// scroll button from AddScrollButton and is destroyed instead.
					child.gameObject.name = uiLeaderboardItemPrefab.name;
					GameObjectPool.DeSpawnObject(child.gameObject);
				}
				else
				{
					Object.Destroy(child.gameObject);
				}
			}
		}
	}

	void Refresh()
	{
		// The loading indicator stays visible until RefreshScore hides it when scores arrive.
		loadingObject.SetActiveRecursively(true);
		Clear();

        string leaderboard = PluginsIDManager.instance.googlePlayLeaderboardID;

        // Results come back through OnScoreLoaded, which stores them and rebuilds the list.
        SocialManager.instance.LoadScoresWithinRanges(leaderboard, _range, _userScope, _timeScope, 
                                                      OnScoreLoaded);
	}

	void RefreshAndCenterAroundPlayer()
	{
        loadingObject.SetActiveRecursively(true);
        Clear();

        string leaderboard = PluginsIDManager.instance.googlePlayLeaderboardID;

        SocialManager.instance.LoadScoresWithinRanges(leaderboard, _range, _userScope, _timeScope,
                                                      OnScoreLoaded);
	}

    void OnScoreLoaded(LocalScore[] scores, LocalScore myscore)
    {
        _scores = scores;
        _myScore = myscore;

		RefreshScore();
    }
	
	void RefreshScore()
	{
		// Clears again so a rebuild never adds to rows already in the grid.
		Clear();
		loadingObject.SetActiveRecursively(false);
		
		UILeaderboardItem item = null;
		
		for(int i = 0; i < _scores.Length; i++)
		{
			item = GameObjectPool.SpawnObject(uiLeaderboardItemPrefab).GetComponent<UILeaderboardItem>();
			item.transform.parent = grid.transform;
			item.transform.localScale = uiLeaderboardItemPrefab.transform.localScale;
			// Highlights the row whose userID matches the player's own score. If there is no
			// player score, no row is highlighted.
			item.FillInfo(_scores[i].nameToShow, _scores[i], _myScore != null && _myScore.userID == _scores[i].userID);
			
			// The rank is padded to five digits, so rank 7 becomes 00007, and names then compare
			// in numeric order as text.
			item.gameObject.name = _scores[i].rank.ToString("D5");
			item.transform.localPosition = new Vector3(0, 0, -1);
		}

		// With from 1 and count 25, Next appears only when more than 26 scores came back. It is
		// named 00027 so it follows those rows.
		if(_range.from + _range.count < _scores.Length)
		{
			AddScrollButton(uiLeaderboardNextItemPrefab, _range.from + _range.count + 1);
		}
		
		if(_range.from > 1)
		{
			AddScrollButton(uiLeaderboardPrevItemPrefab, 1);
		}
		
		panel.ResetPosition();
		grid.Reposition();
	}
	
	void AddScrollButton(GameObject prefab, int position)
	{
		GameObject newButton = Instantiate(prefab) as GameObject;
		newButton.transform.parent = grid.transform;
		newButton.transform.localScale = uiLeaderboardItemPrefab.transform.localScale;
		
		newButton.name = position.ToString("D5");

		// Sends this button's messages to this screen, where the paging handlers live.
		newButton.GetComponent<UIButtonMessage>().target = gameObject;

		newButton.transform.localPosition = new Vector3(0, 0, -1);

	}

	public void NextButtonPressed(GameObject btn)
	{
        // Steps forward by rowsPerPage minus 5, so pages overlap by five rows. With 25 rows per
        // page, from 1 becomes 21.
        _range.from = Mathf.Clamp(_range.from + rowsPerPage - 5, 1, int.MaxValue);
		Refresh();
	}

	public void PrevButtonPressed(GameObject btn)
	{
        // Mirrors Next and is clamped at 1. From 21 it goes back to 1; from 10 it would give -10,
        // which is clamped to 1.
        _range.from = Mathf.Clamp(_range.from - rowsPerPage + 5, 1, int.MaxValue);
		Refresh();
	}

	public void BackButtonPressed(GameObject btn)
	{
		UIManager.instance.currentState = UIManager.instance.socialUIState;
	}

	public void OnDailyButtonPressed(bool isChecked)
	{
		// Until the shared counter runs out, a call only counts down. After that, a checked toggle
		// sets the time scope and reloads, and an unchecked one does nothing.
		if(_unlockWhenZero > 0)
	    {
			_unlockWhenZero--;
	    }
		else if(isChecked && _unlockWhenZero <= 0)
		{
        	_timeScope = TimeScope.Today;
			RefreshAndCenterAroundPlayer();
		}
	}

	public void OnWeeklyButtonPressed(bool isChecked)
	{
		if(_unlockWhenZero > 0)
	    {
			_unlockWhenZero--;
	    }
		else if(isChecked && _unlockWhenZero <= 0)
        {
        	_timeScope = TimeScope.Week;
			RefreshAndCenterAroundPlayer();
		}
	}

	public void OnOverallButtonPressed(bool isChecked)
	{
		if(_unlockWhenZero > 0)
	    {
			_unlockWhenZero--;
	    }
		else if(isChecked && _unlockWhenZero <= 0)
        {
        	_timeScope = TimeScope.AllTime;
			RefreshAndCenterAroundPlayer();
		}
	}

	public void OnGlobalButtonPressed(bool isChecked)
	{
		if(_unlockWhenZero > 0)
	    {
			_unlockWhenZero--;
	    }
		else if(isChecked && _unlockWhenZero <= 0)
        {
        	// Uses the same gate as the time toggles, but sets the user scope instead.
        	_userScope  = UserScope.Global;
			RefreshAndCenterAroundPlayer();
		}
	}


	public void OnFriendsButtonPressed(bool isChecked)
	{
		if(_unlockWhenZero > 0)
	    {
			_unlockWhenZero--;
	    }
		else if(isChecked && _unlockWhenZero <= 0)
		{
        	_userScope  = UserScope.FriendsOnly;
			RefreshAndCenterAroundPlayer();
		}
	}

}
