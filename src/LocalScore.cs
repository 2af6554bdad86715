/*
 * Holds one leaderboard entry as an IScore. SocialManager builds these from Google Play score
 * results, and it marks the local player's entry by comparing player ids. ReportScore sends
 * nothing, and formattedValue is derived from value each time it is read.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalScore: IScore {

	/// <summary>
	/// Leaves every field at its default: strings null, value 0 and rank 0.
	/// </summary>
	public LocalScore() {
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LocalScore"/> class.
	/// </summary>
	/// <param name="leaderboardID">Leaderboard I.</param>
	/// <param name="value">Value.</param>
	/// <param name="userID">User I.</param>
	/// <param name="nameToShow">Name to show.</param>
	/// <param name="rank">Rank.</param>
	public LocalScore(string leaderboardID, long value = 0, string userID = "", string nameToShow = "", int rank = 0) {
		_leaderboardID = leaderboardID;
		_value = value;
		_userID = userID;
		_nameToShow = nameToShow;
		_rank = rank;
	}

	private string _leaderboardID;
	public string leaderboardID {
		get {
			return _leaderboardID;
		}
		set {
			_leaderboardID = value;
		}
	}

	private long _value;
	public long value {
		get {
			return _value;
		}
		set {
			_value = value;
		}
	}

	/// <summary>
	/// Neither constructor sets this; it stays at default(DateTime) unless assigned.
	/// </summary>
	private System.DateTime _date;
	public System.DateTime date {
		get {
			return _date;
		}
		set {
			_date = value;
		}
	}

	private string _formattedValue;
	public string formattedValue {
		get {
			// Built on every read: for value 1500 it returns "1500 points".
			return value + " points";
		}
	}

	private string _userID;
	public string userID {
		get {
			return _userID;
		}
		set {
			_userID = value;
		}
	}

	private string _nameToShow;
	public string nameToShow {
		get {
			return _nameToShow;
		}
		set {
			_nameToShow = value;
		}
	}

	private int _rank;
	public int rank {
		get {
			return _rank;
		}
		set {
			_rank = value;
		}
	}


	public void ReportScore (System.Action<bool> callback) {
		// No report is made; the callback gets true immediately.
		callback(true);
	}
}
