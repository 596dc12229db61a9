// Stand-in for the Google Play Games plug-in (sign-in service, not rebuilt): written from how
// GooglePlayServicesMotor calls it. There is no server and no UI: the player signs in on this
// machine, achievements and best scores are kept in memory, and the "UI" calls write to the log.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {

	public class PlayGamesPlatform : ISocialPlatform {

		private readonly LocalUser kullanici = new LocalUser();
		private readonly HashSet<string> acilanAchievementlar = new HashSet<string>();
		private readonly Dictionary<string, long> enIyiSkorlar = new Dictionary<string, long>();

		/// <summary>
		/// Makes a PlayGamesPlatform Social.Active. One already active is kept, with its sign-in
		/// and records.
		/// </summary>
		public static void Activate() {
			if(!(Social.Active is PlayGamesPlatform)) {
				Social.Active = new PlayGamesPlatform();
			}
		}

		public ILocalUser localUser {
			get { return kullanici; }
		}

		public void SignOut() {
			kullanici.authenticated = false;
			Debug.Log("Play Games: signed out");
		}

		/// <summary>Progress of 100 or more unlocks the achievement. Signed out: false, nothing kept.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			bool sonuc = false;
			if(kullanici.authenticated) {
				if(progress >= 100.0 && acilanAchievementlar.Add(achievementID)) {
					Debug.Log("Play Games: achievement unlocked " + achievementID);
				}
				sonuc = true;
			}
			callback(sonuc);
		}

		/// <summary>Keeps the best score per board. Signed out: false, nothing kept.</summary>
		public void ReportScore(long score, string board, Action<bool> callback) {
			bool sonuc = false;
			if(kullanici.authenticated) {
				long eski;
				if(!enIyiSkorlar.TryGetValue(board, out eski) || score > eski) {
					enIyiSkorlar[board] = score;
				}
				sonuc = true;
			}
			callback(sonuc);
		}

		public void ShowLeaderboardUI(string board) {
			long skor;
			if(enIyiSkorlar.TryGetValue(board, out skor)) {
				Debug.Log("Play Games leaderboard " + board + ": best score " + skor);
			}
			else {
				Debug.Log("Play Games leaderboard " + board + ": no score");
			}
		}

		public void ShowAchievementsUI() {
			List<string> liste = new List<string>(acilanAchievementlar);
			liste.Sort(StringComparer.Ordinal);
			Debug.Log("Play Games achievements unlocked: " + (liste.Count > 0 ? string.Join(", ", liste) : "none"));
		}

		private class LocalUser : ILocalUser {
			public bool authenticated { get; set; }

			/// <summary>Signs the player in on this machine; always answers true.</summary>
			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				Debug.Log("Play Games: signed in");
				callback(true);
			}
		}
	}
}
