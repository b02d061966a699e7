/*
 * Signs the player in to Google Play Games shortly after startup and, on success, points the
 * Firebase database at its URL and loads the player's friends' saved profiles. Profiles live under
 * one "user-profile" node keyed by fbid. UpdateUserProfile flattens per-level stars and scores
 * into a profile with a summed total and writes it with a transaction. GetUserProfile reads one
 * entry and fills in the friend's current name and picture. Experience is kept locally, and its
 * running total is reported to a single leaderboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Events;

public class GooglePlayGame : SingletonBehaviour<GooglePlayGame>
{
	const string LeaderboardId = "YOUR_LEADERBOARD_ID";
	const string DatabaseUrl = "https://game-database.example/";

	/// <summary>
	/// Filled by GetFacebookFriendProfiles as lookups finish, in whatever order their replies
	/// arrive.
	/// </summary>
	public List<UserProfile> facebookFriendProfiles = new List<UserProfile> ();

	/// <summary>
	/// Runs as a coroutine with short waits before activation and sign-in. Each step swallows its
	/// own exceptions, so a failed activation still lets authentication be tried.
	/// </summary>
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (0.15f);
		try {
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate ();
		} catch (Exception) {
		}
		yield return new WaitForSeconds (1f);
		try {
			Social.localUser.Authenticate (Initialized);
		} catch (Exception) {
		}
	}

	/// <summary>
	/// A failed sign-in skips the topic subscription, the database setup and the friend loading.
	/// </summary>
	void Initialized (bool success)
	{
		Debug.Log ("login GPG " + success);
		if (!success)
			return;

		CloudMessageReceiver.SubscribeTopic ("zs-login-gpg");
		// Sets the fixed URL first, then replaces it with the app's configured URL when there is
		// one, so the configured URL wins. Each database method repeats this, so none depends on
		// another having run.
		FirebaseEditorExtensions.SetEditorDatabaseUrl (Firebase.FirebaseApp.DefaultInstance, DatabaseUrl);
		if (Firebase.FirebaseApp.DefaultInstance.Options.DatabaseUrl != null)
			FirebaseEditorExtensions.SetEditorDatabaseUrl (Firebase.FirebaseApp.DefaultInstance, Firebase.FirebaseApp.DefaultInstance.Options.DatabaseUrl);

		GetFacebookFriendProfiles ();

		Debug.Log ("Firebase Realtime Database Initialized");
	}

	/// <summary>
	/// Exchanges a Google ID token for a Firebase credential. Cancellation and errors at either
	/// step are only logged, leaving the player signed out of Firebase.
	/// </summary>
	void SignInFirebase ()
	{
		FirebaseAuth auth = FirebaseAuth.DefaultInstance;
		Google.GoogleSignIn.Configuration = new Google.GoogleSignInConfiguration {
			RequestIdToken = true,
			UseGameSignIn = true,
			WebClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com",
		};
		Google.GoogleSignIn signIn = Google.GoogleSignIn.DefaultInstance;
		signIn.SignIn ().ContinueWith ((task) => {
			if (task.IsCanceled) {
				Debug.Log ("Sign-in cancel");
			} else if (task.IsFaulted) {
				Debug.Log ("Sign-in encountered an error: " + task.Exception);
			} else {
				Credential credential = GoogleAuthProvider.GetCredential (task.Result.IdToken, null);
				auth.SignInWithCredentialAsync (credential).ContinueWith (authTask => {
					if (authTask.IsCanceled) {
						Debug.Log ("authen cancel");
						return;
					}
					if (authTask.IsFaulted) {
						Debug.Log ("authen error: " + authTask.Exception.Message);
						return;
					}
					Debug.Log ("authen success: " + authTask.Result.DisplayName);
				});
			}
		});
	}

	/// <summary>
	/// Writes nothing when the user has no id. A null collection becomes an empty one, giving a
	/// profile with no scores and a total of 0.
	/// </summary>
	public void UpdateUserProfile (FacebookUser facebookUser, StageDataCollection data, int highestStage, int highestLevel)
	{
		if (facebookUser == null || string.IsNullOrEmpty (facebookUser.id))
			return;
		if (data == null || data.stageData == null)
			data = new StageDataCollection ();

		UserProfile userProfile = new UserProfile {
			fbid = facebookUser.id,
			name = facebookUser.name,
			picture = facebookUser.picture.data.url,
			highest_level = highestLevel,
			highest_stage = highestStage,
			fcm_token = PlayerPrefs.GetString ("fcm_token", string.Empty),
			scoreData = new UserScoreData ()
		};
		long totalScore = 0;
		List<UserScore> userScores = new List<UserScore> ();
		// Stages without levels and null levels are skipped. For example, two levels scoring 120
		// and 80 give two UserScore entries and a total_score of 200.
		foreach (StageData stage in data.stageData) {
			if (stage == null || stage.levelData == null || stage.levelData.Count <= 0)
				continue;
			foreach (LevelData level in stage.levelData) {
				if (level == null)
					continue;
				userScores.Add (new UserScore (stage.index, level.index, level.stars, level.score));
				totalScore += level.score;
			}
		}
		userProfile.scoreData.scores = userScores;
		userProfile.total_score = totalScore;

		AddOrUpdateUserProfile (userProfile);
	}

	void AddOrUpdateUserProfile (UserProfile userProfile)
	{
		if (userProfile == null || string.IsNullOrEmpty (userProfile.fbid))
			return;
		FirebaseEditorExtensions.SetEditorDatabaseUrl (Firebase.FirebaseApp.DefaultInstance, DatabaseUrl);
		if (Firebase.FirebaseApp.DefaultInstance.Options.DatabaseUrl != null)
			FirebaseEditorExtensions.SetEditorDatabaseUrl (Firebase.FirebaseApp.DefaultInstance, Firebase.FirebaseApp.DefaultInstance.Options.DatabaseUrl);


		DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference ("user-profile");
		// Rebuilds the whole user-profile map from mutableData with this profile's entry set,
		// adding the key if it is new. Firebase may rerun this function with fresher data when
		// another write lands first. Results are only logged.
		reference.RunTransaction (mutableData => {
			Dictionary<string, object> profiles = mutableData.Value as Dictionary<string, object>;

			if (profiles == null) {
				profiles = new Dictionary<string, object> ();
			}

			if (profiles.ContainsKey (userProfile.fbid)) {
				profiles [userProfile.fbid] = userProfile.ToMap ();
			} else {
				profiles.Add (userProfile.fbid, userProfile.ToMap ());
			}

			mutableData.Value = profiles;
			return TransactionResult.Success (mutableData);
		}).ContinueWith (task => {
			if (task.Exception != null) {
				Debug.Log (task.Exception.ToString ());
			} else if (task.IsCompleted) {
				Debug.Log ("Transaction complete.");
			}
		});
	}



	/// <summary>
	/// Starts one lookup per friend and returns at once. Friends with no saved profile are left out
	/// of the list.
	/// </summary>
	public void GetFacebookFriendProfiles ()
	{
		var tmpList = new List<UserProfile> ();
		if (Finder.Instance == null || Finder.Instance.socialManager == null || Finder.Instance.socialManager.facebookFriends == null)
			return;
		foreach (var friend in Finder.Instance.socialManager.facebookFriends) {
			GetUserProfile (friend, (UserProfile userProfile) => {
				if (userProfile != null) {
					lock (tmpList) {
						tmpList.Add (userProfile);
						facebookFriendProfiles = tmpList;
					}
				}
			});
		}
	}

	public void GetUserProfile (FacebookUser friend, UnityAction<UserProfile> callback)
	{
		if (friend == null || string.IsNullOrEmpty (friend.id))
			return;
		FirebaseEditorExtensions.SetEditorDatabaseUrl (Firebase.FirebaseApp.DefaultInstance, DatabaseUrl);
		if (Firebase.FirebaseApp.DefaultInstance.Options.DatabaseUrl != null)
			FirebaseEditorExtensions.SetEditorDatabaseUrl (Firebase.FirebaseApp.DefaultInstance, Firebase.FirebaseApp.DefaultInstance.Options.DatabaseUrl);
		FirebaseDatabase.DefaultInstance.GetReference ("user-profile/" + friend.id).GetValueAsync ().ContinueWith (task => {
			if (!task.IsFaulted && !task.IsCanceled) {
				DataSnapshot snapshot = task.Result;
				// A missing entry comes back as empty JSON and is reported as a null profile.
				if (string.IsNullOrEmpty (snapshot.GetRawJsonValue ())) {
					if (callback != null)
						callback (null);
					return;
				}
				UserProfile userProfile = JsonUtility.FromJson<UserProfile> (snapshot.GetRawJsonValue ());
				// Name and picture come from the friend data in hand, not from the stored copy.
				userProfile.name = friend.name;
				userProfile.picture = friend.picture.data.url;
				if (callback != null)
					callback (userProfile);
			} else {
				Debug.Log ("can not get friend profile: " + friend.name);
				if (callback != null)
					callback (null);
			}
		});

	}

	/// <summary>
	/// Reports the new running total after adding the gain, so the leaderboard receives cumulative
	/// experience rather than the gain itself.
	/// </summary>
	public void UpdatePlayerExp (int exp)
	{
		PlayerPrefsManager.AddPlayerExp (exp);
		Social.ReportScore (PlayerPrefsManager.GetPlayerExp (), LeaderboardId, (bool success) => {
			Debug.Log ("post exp " + success);
		});
	}

	public void ShowLeaderboard ()
	{
		// Posts the current total before opening the board, without waiting for the post to
		// finish.
		Social.ReportScore (PlayerPrefsManager.GetPlayerExp (), LeaderboardId, (bool success) => {
			Debug.Log ("post exp " + success);
		});
		PlayGamesPlatform.Instance.ShowLeaderboardUI (LeaderboardId);
	}
}
