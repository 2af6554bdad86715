/*
 * Returns fixed profile values: name and id "Player", always a friend, state Playing, and a null
 * image.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LocalUserProfile: IUserProfile {
	private string _userName = "Player";
	string IUserProfile.userName {
		get {
			return _userName;
		}
	}

	private string _id = "Player";
	string IUserProfile.id {
		get {
			return _id;
		}
	}

	bool IUserProfile.isFriend {
		get {
			return true;
		}
	}

	UserState IUserProfile.state {
		get {
			return UserState.Playing;
		}
	}

	Texture2D IUserProfile.image {
		get {
			return null;
		}
	}
}
