/*
 * Keeps one achievement's id, progress and hidden flag in memory, with no remote service behind
 * it. LocalSocialPlatform writes percentCompleted before it calls ReportProgress, and completed is
 * read from that stored progress.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalAchievement: IAchievement {
	
	private string _id;
	private double _percentCompleted;
	/// <summary>
	/// Neither constructor sets this, so it stays at default(DateTime) until a caller assigns it.
	/// </summary>
	private System.DateTime _lastReportedDate;
	private bool _hidden;

	/// <summary>
	/// Initializes a new instance of the <see cref="LocalAchievement"/> class.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="percentCompleted">Percent completed.</param>
	/// <param name="hidden">If set to <c>true</c> hidden.</param>
	public LocalAchievement (string id, double percentCompleted = 0, bool hidden = false) {
		_id = id;
		_percentCompleted = percentCompleted;
		_hidden = hidden;
	}
	
	public string id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	public double percentCompleted {
		get {
			return _percentCompleted;
		}
		set {
			_percentCompleted = value;
		}
	}

	public System.DateTime lastReportedDate {
		get {
			return _lastReportedDate;
		}
		set {
			_lastReportedDate = value;
		}
	}

	public bool completed {
		get {
			// Progress is a percentage: 99.9 gives false, while 100 or more gives true.
			return _percentCompleted >= 100;
		}
	}

	public bool hidden {
		get {
			return _hidden;
		}
		set {
			_hidden = value;
		}
	}

	public void ReportProgress(System.Action<bool> callback) {
		// Nothing is sent anywhere; the callback runs at once with true.
		callback(true);
	}
}
