/*
 * Describes one achievement through explicitly implemented IAchievementDescription members, so its
 * values can be read only through an interface reference. The id, hidden flag and points are fixed
 * by the constructor, although the id can also be set through the interface. The title and the two
 * texts can be replaced later through SetLocalizedStrings. SocialManager does this when the
 * language changes, working on the same instances it gets from LocalSocialPlatform.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalAchievementDescription: IAchievementDescription {
	private string _id = string.Empty;
	/// <summary>
	/// This is the only settable member; the others expose fields that the constructor or
	/// SetLocalizedStrings write.
	/// </summary>
	string IAchievementDescription.id {
		set {
			_id = value;
		}
		get {
			return _id;
		}
	}

	private string _title = string.Empty;
	string IAchievementDescription.title {
		get {
			return _title;
		}
	}

	Texture2D IAchievementDescription.image {
		get {
			// No texture is provided, so UI code must accept a null image.
			return null;
		}
	}

	private string _achievedDescription = string.Empty;
	string IAchievementDescription.achievedDescription {
		get {
			return _achievedDescription;
		}
	}

	private string _unachievedDescription = string.Empty;
	string IAchievementDescription.unachievedDescription {
		get {
			return _unachievedDescription;
		}
	}

	private bool _hidden;
	bool IAchievementDescription.hidden {
		get {
			return _hidden;
		}
	}

	private int _points;
	int IAchievementDescription.points {
		get {
			return _points;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="LocalAchievementDescription"/> class.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="title">Title.</param>
	/// <param name="achievedDescription">Achieved description.</param>
	/// <param name="unachievedDescription">Unachieved description.</param>
	/// <param name="hidden">If set to <c>true</c> hidden.</param>
	/// <param name="points">Points.</param>
	public LocalAchievementDescription (string id, string title, string achievedDescription, string unachievedDescription, bool hidden = false, int points = 0) {
		_id = id;
		_hidden = hidden;
		_points = points;
		// Going through SetLocalizedStrings means construction and a later language refresh write
		// the same three fields in the same way.
		SetLocalizedStrings(title, achievedDescription, unachievedDescription);
	}

	/// <summary>
	/// Replaces all three texts together; values are stored unchecked, so a null passed in is
	/// returned as null later.
	/// </summary>
	public void SetLocalizedStrings (string title, string achievedDescription, string unachievedDescription) {
		_title = title;
		_achievedDescription = achievedDescription;
		_unachievedDescription = unachievedDescription;
	}
}
