/*
 * Wraps Unity's Social API, backed by the Google Play Games platform, for achievements, the
 * leaderboard, sign-in and a store link. Kur must run once before the others: it fills the
 * achievement ID map and activates PlayGamesPlatform. A second call to Kur would throw on
 * duplicate dictionary keys. Most methods check Social.localUser.authenticated first and do
 * nothing when signed out.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

public class GooglePlayServicesMotor : MonoBehaviour {

	string leaderboard = "LEADERBOARD_ID_PLACEHOLDER";

	Dictionary<AchievementTipleri, string> achievements  = new Dictionary<AchievementTipleri, string>();

    public void Kur() {
		
		achievements.Add (AchievementTipleri.ComboAmigo , "ACHIEVEMENT_ID_COMBO_AMIGO_PLACEHOLDER");
		achievements.Add (AchievementTipleri.ComboHero , "ACHIEVEMENT_ID_COMBO_HERO_PLACEHOLDER");
		achievements.Add (AchievementTipleri.EveryBulletCounts , "ACHIEVEMENT_ID_EVERY_BULLET_COUNTS_PLACEHOLDER");
		achievements.Add (AchievementTipleri.YouLuckyLuke , "ACHIEVEMENT_ID_YOU_LUCKY_LUKE_PLACEHOLDER");
		achievements.Add (AchievementTipleri.RoyalOne , "ACHIEVEMENT_ID_ROYAL_ONE_PLACEHOLDER");
		achievements.Add (AchievementTipleri.Desperado , "ACHIEVEMENT_ID_DESPERADO_PLACEHOLDER");
		achievements.Add (AchievementTipleri.GunLoader , "ACHIEVEMENT_ID_GUN_LOADER_PLACEHOLDER");
		GooglePlayGames.PlayGamesPlatform.Activate ();

    }

	public bool AchievementAc(AchievementTipleri tip){
		bool sonuc = false;
		string achievementId = null;
		switch (tip) {
			case AchievementTipleri.ComboAmigo:
			case AchievementTipleri.ComboHero:
			case AchievementTipleri.YouLuckyLuke:
			case AchievementTipleri.EveryBulletCounts:
			case AchievementTipleri.RoyalOne:
			case AchievementTipleri.Desperado:
			case AchievementTipleri.GunLoader:

		    // Every listed type is in the map Kur fills, so this lookup throws
		    // KeyNotFoundException if Kur has not run.
		    achievementId=achievements[tip];
		     break;

		default:
			return false;
		}
		if(achievementId!=null && Social.localUser.authenticated)
		Social.ReportProgress(achievementId, 100 , success => {
			if(success){
				sonuc = true;
			}
			else{}
		});
		return sonuc;
	}

    public bool isLoggedInGooglePlayServices() {
        bool sonuc = false;
		// Reads the local user's authentication state without triggering a sign-in.
		if(Social.localUser.authenticated == true)
			sonuc = true;
        return sonuc;
    }

    public bool Login() {
        bool sonuc = false;
        if (isLoggedInGooglePlayServices() == false)
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    sonuc = true;
                }
                else{}
                // The game-over button's login flag is cleared inside the callback whether sign-in
                // succeeds or fails.
                MyGameManager.Instance.gameoverButtonMotor.gps_login_clicked = false;
            });

        return sonuc;
    }

    public bool ShowLeaderboard() {
        // On success, SubmitScore's callback opens the leaderboard UI; otherwise it is opened here.
        bool sonuc = SubmitScore();
        if (!sonuc && isLoggedInGooglePlayServices()) {
            sonuc = true;
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
        }
        return sonuc;
    }


    public bool SubmitScore() {
        bool sonuc = false;
        // leaderboard
        if (isLoggedInGooglePlayServices()) {
            // The higher of the current score and the saved high score is submitted. For example,
            // a current score of 120 with a high score of 300 reports 300. A result of zero or
            // less is not reported.
            int TempScore = Mathf.Max(MyGameManager.Instance.playerScore, MyGameManager.Instance.MySavedStats.HighScore);
            if (TempScore > 0 ) {
                Social.ReportScore(TempScore, leaderboard, success => {
                    if (success) {
                        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboard);
                        sonuc = true;
                    }
                    else{}
                });
            }
        }
        return sonuc;
    }
    public bool ShowAchievements() {
        bool sonuc = false;
        if (isLoggedInGooglePlayServices()) {
            sonuc = true;
            Social.ShowAchievementsUI();
        }
        return sonuc;
    }

    public bool Logout() {
        bool sonuc = false;
		// SignOut needs the active social platform to be PlayGamesPlatform, which Kur's Activate
		// call sets.
		if (isLoggedInGooglePlayServices()) {
			((PlayGamesPlatform)Social.Active).SignOut();
		}
        return sonuc;
    }
	
	public bool RateUs(){
		bool sonuc = false;
		// Opens the Google Play store link held by MyGameManager.
		Application.OpenURL(MyGameManager.Instance.link_market_google_play);
		return sonuc;
	}
}
