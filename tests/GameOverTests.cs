/*
 * Plays rounds through to the game-over report and checks what the report, the log and the save
 * file show afterwards. The checks cover stars per score, best-score text, interstitial timing,
 * stats read back at the next start, medal saving, and the Play Games and Facebook buttons. A
 * round ends by writing playerScore and calling GameStop, so the report sees exactly that score.
 * Tests that restart call World.Play again with the folder captured from
 * Application.persistentDataPath, so the second start loads the first one's saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class GameOverTests {
	[Serializable]
	public class Foreign {
		public int HighScore = 999;
	}

	/// <summary>
	/// Finds a child of the report by name and taps its world position, projected with
	/// EverGreen.cameraSecond rather than Camera.main.
	/// </summary>
	static void TapReport(string name) {
		World.Tap(EverGreen.gameOverReport.transform.Find(name).position, EverGreen.cameraSecond);
	}

	/// <summary>
	/// btn_play is tapped only when no round is running. That lets this follow World.Play, where a
	/// round already runs, or a previous game over.
	/// </summary>
	static void Round(MyGameManager game, int score) {
		if (!EverGreen.isGameRunning) TapReport("btn_play");
		game.playerScore = score;
		game.GameStop();
	}

	/// <summary>
	/// Counts every interstitial line logged since the engine was reset, so callers compare counts
	/// taken before and after a round.
	/// </summary>
	static int Ads() {
		return Engine.LogLines.Count(l => l.StartsWith("log: interstitial shown"));
	}

	/// <summary>
	/// Returns the round labels from first to last whose game over raised the interstitial count.
	/// The labels simply continue across a restart, for example 8 to 12 after seven rounds.
	/// </summary>
	static List<int> AdRounds(MyGameManager game, int first, int last) {
		List<int> shown = new List<int>();
		for (int round = first; round <= last; round++) {
			int before = Ads();
			Round(game, 10);
			if (Ads() > before) shown.Add(round);
		}
		return shown;
	}

	static Color Colour(GameObject g) {
		return g.renderer.material.color;
	}

	[Fact]
	public void StarsByScoreAtTheBounds() {
		MyGameManager game = World.Play();
		Color fired = EverGreen.barrelMotor.ateslenmisMermiRengi;
		int[][] cases = { new[] { 24, 0 }, new[] { 25, 1 }, new[] { 100, 1 }, new[] { 101, 2 }, new[] { 249, 2 }, new[] { 250, 3 } };
		foreach (int[] c in cases) {
			Round(game, c[0]);
			Assert.Equal(c[1], game.oyunSonuKazanilanAltin);
			// Gives the coin display time to settle before its colours are read.
			Engine.Wait(3);
			for (int i = 0; i < 3; i++) {
				GameObject coin = game.myProgressBar.coinList[i];
				Assert.True(coin.activeSelf);
				Assert.Equal(i < c[1] ? Color.white : fired, Colour(coin));
			}
		}
		// Stars add up across rounds of one session: 0+1+1+2+2+3 = 9.
		Assert.Equal(9, game.toplamKazanilanAltin);
	}

	[Fact]
	public void BestScoreShownWhenNotBeaten() {
		MyGameManager game = World.Play();
		// The first 120 is a new best, so the warning texture is drawn and no "best:" label
		// appears. The second 120 only ties it, and a tie counts as not beaten, so the label shows
		// 120 and the warning is gone.
		Round(game, 120);
		Engine.Step();
		Assert.Contains(Engine.Drawn, d => d.text == "txt_new_best_score_uyarisi");
		Assert.DoesNotContain(World.Labels(), l => l.StartsWith("best:"));
		Round(game, 120);
		Engine.Step();
		Assert.Contains("best: 120", World.Labels());
		Assert.DoesNotContain(Engine.Drawn, d => d.text == "txt_new_best_score_uyarisi");
	}

	[Fact]
	public void InterstitialAfterEveryFifthRoundAcrossRestarts() {
		// Shown at the game over once 5, 10... rounds were played before it; a restart must not shift that.
		MyGameManager game = World.Play();
		string saves = Application.persistentDataPath;
		// Seven rounds in the first session put the ad only at round 6. After the restart it comes
		// at round 11, so the count of played rounds is read back from the save.
		Assert.Equal(new List<int> { 6 }, AdRounds(game, 1, 7));
		game = World.Play(saves);
		Assert.Equal(new List<int> { 11 }, AdRounds(game, 8, 12));
	}

	[Fact]
	public void RoundResultsReadBackAtNextStart() {
		// 600 credits minus the TimeShifter price, plus 2 stars for 130, reads back as 102, which
		// traces to a price of 500. Toplam_Oyun_Suresi of 99 shows the upgrade applied at the next
		// start.
		MyGameManager game = World.Play();
		string saves = Application.persistentDataPath;
		game.toplamKazanilanAltin = 600;
		Assert.Equal(SatinAlmaIslemSonuclari.Basarili, EverGreen.upgradeMotor.UpgradeSatinAl(UpgradeObjeTipleri.TimeShifter));
		EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.ComboMaster);
		Round(game, 130);

		game = World.Play(saves);
		Assert.Equal(130, game.MySavedStats.HighScore);
		Assert.Equal(102, game.toplamKazanilanAltin);
		Assert.True(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.ComboMaster));
		Assert.True(EverGreen.upgradeMotor.UpgradeObjesiSatinAlinmismi(UpgradeObjeTipleri.TimeShifter));
		Assert.Equal(99, game.myProgressBar.Toplam_Oyun_Suresi);
		Assert.Equal(1, game.MySavedStats.OynananOyunAdedi);
	}

	[Fact]
	public void SaveHoldingAForeignTypeIsRefused() {
		// A unique folder under the temp path holds only a mysav.dat containing a Foreign.
		// World.Play lets the SerializationException from loading reach the test.
		string saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(saves);
		using (FileStream f = File.Create(Path.Combine(saves, "mysav.dat"))) new BinaryFormatter().Serialize(f, new Foreign());
		Assert.Throws<SerializationException>(() => World.Play(saves));
	}

	[Fact]
	public void MedalEarnedOnceSavedAndReadBack() {
		World.Play();
		string saves = Application.persistentDataPath;
		string file = Path.Combine(saves, "mysav.dat");
		// The first earning writes the save at once. After the file is deleted, earning the same
		// medal again writes nothing and the status still has one entry. Earning YouLuckyLuke then
		// saves both medals.
		EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.ComboNovice);
		Assert.True(File.Exists(file));
		File.Delete(file);
		EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.ComboNovice);
		Assert.False(File.Exists(file));
		Assert.Single(EverGreen.madalyaMotor.MadalyaStatus());
		EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.YouLuckyLuke);

		World.Play(saves);
		Assert.True(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.ComboNovice));
		Assert.True(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.YouLuckyLuke));
		// A medal never earned still reads back as not earned.
		Assert.False(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.ComboHero));
	}

	[Fact]
	public void PlayGamesButtonsOnTheReport() {
		MyGameManager game = World.Play();
		GameOverButtonMotor report = game.gameoverButtonMotor;
		Color grey = report.inaktif_buton_rengi;
		// After the first game over the sign-in button is white and the leaderboard button grey,
		// so the signed-out state is shown.
		Round(game, 42);
		Engine.Step();
		Assert.Equal(Color.white, Colour(report.btn_gps_login));
		Assert.Equal(grey, Colour(report.btn_gps_leaderboard));

		// A collider off the GameOverGUI layer in front of the button does not take its tap.
		GameObject cover = new GameObject("cover");
		cover.AddComponent<BoxCollider2D>();
		cover.transform.position = report.btn_gps_login.transform.position - Vector3.forward;
		// The tap still signs in, which turns sign-in grey and the signed-in buttons white.
		TapReport("btn_gps_login");
		Engine.Step();
		Assert.Equal(grey, Colour(report.btn_gps_login));
		Assert.Equal(Color.white, Colour(report.btn_gps_leaderboard));
		Assert.Equal(Color.white, Colour(report.btn_gps_achievements));

		// Only log lines written after this point are compared. Sound lines are dropped because
		// taps also play sounds.
		int seen = Engine.LogLines.Count;
		foreach (string b in new[] { "btn_gps_leaderboard", "btn_gps_achievements", "btn_gps_rateus", "btn_ourGames", "btn_gps_logout" })
			TapReport(b);
		Engine.Step();
		List<string> lines = Engine.LogLines.Skip(seen).Where(l => !l.StartsWith("sound:")).ToList();
		// Expected in tap order: leaderboard posts best score 42, achievements report none,
		// rate-us and our-games open their URLs, and sign-out runs last.
		Assert.Equal(new List<string> {
			"log: Play Games leaderboard LEADERBOARD_ID_PLACEHOLDER: best score 42",
			"log: Play Games achievements unlocked: none",
			"url: " + game.link_market_google_play,
			"url: market://search?q=pub:Ixridor+Games",
			"log: Play Games: signed out" }, lines);
		// After signing out the buttons flip back: sign-in is white and achievements grey.
		Assert.Equal(Color.white, Colour(report.btn_gps_login));
		Assert.Equal(grey, Colour(report.btn_gps_achievements));
	}

	[Fact]
	public void ReportIgnoresTapsUnderTheQuitPrompt() {
		MyGameManager game = World.Play();
		// GameStop shows the report directly, and Escape then opens the quit prompt over it. A tap
		// on btn_ourGames must open no URL while the prompt is up.
		game.GameStop();
		Engine.Key(KeyCode.Escape);
		int seen = Engine.LogLines.Count;
		TapReport("btn_ourGames");
		Assert.DoesNotContain(Engine.LogLines.Skip(seen), l => l.StartsWith("url:"));
	}

	[Fact]
	public void FacebookSignInAndFriendScoreboard() {
		MyGameManager game = World.Play();
		GameOverButtonMotor report = game.gameoverButtonMotor;
		Color grey = report.inaktif_buton_rengi;
		Round(game, 42);
		// Before sign-in the submit button is grey and tapping it opens no scoreboard. After
		// sign-in the other three Facebook buttons turn white.
		FB.AddScore("2", "Ann Lee", 100);
		FB.AddScore("3", "Bob", 10);
		TapReport("btn_facebook_submit_score");
		Engine.Step();
		Assert.DoesNotContain("FRIEND SCOREBOARD", World.Labels());
		Assert.Equal(grey, Colour(report.btn_facebook_submit_score));

		TapReport("btn_facebook_login");
		Engine.Step();
		Assert.Equal(grey, Colour(report.btn_facebook_login));
		Assert.Equal(Color.white, Colour(report.btn_facebook_submit_score));
		Assert.Equal(Color.white, Colour(report.btn_facebook_invite_friends));
		Assert.Equal(Color.white, Colour(report.btn_facebook_screenshot_button));

		TapReport("btn_facebook_submit_score");
		Engine.Step();
		Assert.Contains("FRIEND SCOREBOARD", World.Labels());
		// Rows are sorted by score, highest first, and the local 42 sits between the friends. "Ann
		// Lee" is shown as "Ann", so only the first word of a friend's name appears.
		Assert.Equal(new[] { "Ann : 100", "Local : 42", "Bob : 10" }, World.Labels().Where(l => l.Contains(" : ")));
		World.TapGui("img_close");
		Engine.Step();
		Assert.DoesNotContain("FRIEND SCOREBOARD", World.Labels());
		// Closing the scoreboard leaves the game-over report open.
		Assert.True(EverGreen.gameOverReport.activeSelf);
	}

	[Fact]
	public void FacebookInviteAndScreenshot() {
		MyGameManager game = World.Play();
		game.GameStop();
		// The screenshot tap before sign-in adds no photo, so exactly one photo comes from the
		// second, signed-in tap. The invite adds one app request.
		TapReport("btn_facebook_screenshot_button");
		TapReport("btn_facebook_login");
		TapReport("btn_facebook_invite_friends");
		TapReport("btn_facebook_screenshot_button");
		Engine.Step();
		Assert.Single(FB.AppRequests);
		byte[] png = (byte[])Assert.Single(FB.Photos).fields["image"];
		// The image field's first four bytes are checked against a fixed header.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
	}

	[Fact]
	public void NewBestSentToFacebookOrMarkedUntilSignIn() {
		MyGameManager game = World.Play();
		// 30 is a new best while signed out, so the flag is set and nothing is posted. Signing in
		// posts the pending 30 and clears the flag.
		Round(game, 30);
		Assert.True(game.highScoreFacebookScoreboardaGonderilemedi);
		Assert.DoesNotContain(Engine.LogLines, l => l.StartsWith("log: Facebook: score"));

		TapReport("btn_facebook_login");
		Assert.Contains("log: Facebook: score 30 posted", Engine.LogLines);
		Assert.False(game.highScoreFacebookScoreboardaGonderilemedi);

		// 20 is below the best of 30 and is not posted. 70 beats it and is posted at that game
		// over, since the player is signed in.
		Round(game, 20);
		Round(game, 70);
		Assert.DoesNotContain("log: Facebook: score 20 posted", Engine.LogLines);
		Assert.Contains("log: Facebook: score 70 posted", Engine.LogLines);
	}
}
