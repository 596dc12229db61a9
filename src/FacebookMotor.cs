using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

public class FacebookMotor : MonoBehaviour {

	// Friends' scores are read and the score and screenshot are published, so both are asked for.
	string izinler = "user_friends,publish_actions";

	public List<FacebookProfile> myFacebookFriendScores = new List<FacebookProfile>();

	public void Kur() {
		FB.Init();
	}

	public void FacebookLogin() {
		FB.Login(izinler, loginSonucu);
	}

	private void loginSonucu(FBResult result) {
		if(!string.IsNullOrEmpty(result.Error) || !FB.IsLoggedIn) {
			Debug.Log("Facebook login failed: " + result.Error);
			return;
		}
		// A best score that could not be sent while signed out goes now. The flag is cleared
		// first, so a failed post sets it again.
		if(MyGameManager.Instance.highScoreFacebookScoreboardaGonderilemedi) {
			MyGameManager.Instance.highScoreFacebookScoreboardaGonderilemedi = false;
			FacebookSubmitScore();
		}
	}

	public void FacebookSubmitScore() {
		if(!FB.IsLoggedIn) {
			MyGameManager.Instance.highScoreFacebookScoreboardaGonderilemedi = true;
			return;
		}
		// The larger of current and saved high score, as GooglePlayServicesMotor.SubmitScore
		// reports it.
		int TempScore = Mathf.Max(MyGameManager.Instance.playerScore, MyGameManager.Instance.MySavedStats.HighScore);
		WWWForm scoreForm = new WWWForm();
		scoreForm.AddField("score", TempScore.ToString());
		FB.API("/me/scores", HttpMethod.POST, scoreGonderildi, scoreForm);
	}

	private void scoreGonderildi(FBResult result) {
		if(!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Facebook score not sent: " + result.Error);
			MyGameManager.Instance.highScoreFacebookScoreboardaGonderilemedi = true;
		}
	}

	public void ShowFacebookScoreboard() {
		// Submitting first puts the player's own best score on the board that is read next.
		FacebookSubmitScore();
		FB.API("/app/scores", HttpMethod.GET, scoreboardGeldi);
	}

	private void scoreboardGeldi(FBResult result) {
		if(!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Facebook scoreboard not read: " + result.Error);
			return;
		}
		myFacebookFriendScores.Clear();
		// Rows come best first: {"data":[{"score":N,"user":{"id":"...","name":"First Last"}}]}.
		using(JsonDocument doc = JsonDocument.Parse(result.Text)) {
			foreach(JsonElement satir in doc.RootElement.GetProperty("data").EnumerateArray()) {
				JsonElement user = satir.GetProperty("user");
				string[] isim = user.GetProperty("name").GetString().Split(new char[] {' '}, 2);
				FacebookProfile profil = new FacebookProfile();
				profil.id = user.GetProperty("id").GetString();
				profil.first_name = isim[0];
				if(isim.Length > 1) {
					profil.last_name = isim[1];
				}
				profil.score = satir.GetProperty("score").GetInt32();
				myFacebookFriendScores.Add(profil);
			}
		}
		MyGameManager.Instance.menuButtonManagerScript.aksiyonFacebookScoreboardGoster();
	}

	public void FacebookInviteFriends() {
		FB.AppRequest("Come and play with me! Can you beat my best score?", null, "Invite Your Friends", davetGonderildi);
	}

	private void davetGonderildi(FBResult result) {
		if(!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Facebook invitation not sent: " + result.Error);
		}
	}

	public IEnumerator TakeScreenshot() {
		// Reading the screen must wait until the frame has been drawn.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("message", "My score: " + MyGameManager.Instance.playerScore);
		wwwForm.AddBinaryData("image", screenshot, "screenshot.png");
		FB.API("/me/photos", HttpMethod.POST, screenshotGonderildi, wwwForm);
	}

	private void screenshotGonderildi(FBResult result) {
		if(!string.IsNullOrEmpty(result.Error)) {
			Debug.Log("Facebook screenshot not sent: " + result.Error);
		}
	}
}
