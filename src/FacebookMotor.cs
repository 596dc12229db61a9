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
			JsonElement data;
			if(doc.RootElement.TryGetProperty("data", out data) && data.ValueKind == JsonValueKind.Array) {
				foreach(JsonElement satir in data.EnumerateArray()) {
					FacebookProfile profil = new FacebookProfile();
					JsonElement deger;
					int skor;
					if(satir.TryGetProperty("score", out deger) && deger.ValueKind == JsonValueKind.Number && deger.TryGetInt32(out skor)) {
						profil.score = skor;
					}
					JsonElement user;
					if(satir.TryGetProperty("user", out user) && user.ValueKind == JsonValueKind.Object) {
						if(user.TryGetProperty("id", out deger) && deger.ValueKind == JsonValueKind.String) {
							profil.id = deger.GetString() ?? string.Empty;
						}
						if(user.TryGetProperty("name", out deger) && deger.ValueKind == JsonValueKind.String) {
							// "First Last" splits at the first space; a single name leaves last_name empty.
							string isim = (deger.GetString() ?? string.Empty).Trim();
							int bosluk = isim.IndexOf(' ');
							if(bosluk < 0) {
								profil.first_name = isim;
							}
							else {
								profil.first_name = isim.Substring(0, bosluk);
								profil.last_name = isim.Substring(bosluk + 1).Trim();
							}
						}
					}
					myFacebookFriendScores.Add(profil);
				}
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
