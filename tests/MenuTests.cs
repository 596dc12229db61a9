/*
 * Works the menu buttons and GUI panels while a round runs: pause and resume, replay, settings
 * sliders, the upgrade panel and purchase results, help pages, and the Escape quit prompt.
 * World.Tap presses world-space buttons, while TapAt and World.TapGui press GUI items found by
 * their drawn text or kind. Checks read drawn labels and the EverGreen flags after each step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Reads the third drawn label, which holds the round's seconds, for example 59 at the start or
	/// 99 after the TimeShifter upgrade.
	/// </summary>
	static string Timer() { return World.Labels()[2]; }

	static void TapAt(DrawnItem d, float across = 0.5f) {
		// GUI rects count y from the top and taps count from the bottom. Screen.height - y -
		// height/2 therefore hits the vertical centre, and across sets the horizontal point, so
		// 0.2 taps a fifth of the way in.
		Engine.Tap(d.rect.x + d.rect.width * across, Screen.height - d.rect.y - d.rect.height / 2);
	}

	static DrawnItem[] Find(string text) { return Engine.Drawn.Where(d => d.text == text || d.kind == text).ToArray(); }

	[Fact]
	public void PauseAndResume() {
		World.Play();
		Engine.Wait(2);
		World.Tap("btn_pause");
		Assert.False(EverGreen.isGameRunning);
		Assert.True(EverGreen.isGamePaused);
		Assert.Equal(0, Time.timeScale);
		string t = Timer();
		Engine.Wait(3);
		Assert.Equal(t, Timer());
		World.Tap("btn_play");
		Assert.True(EverGreen.isGameRunning);
		Assert.False(EverGreen.isGamePaused);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ReplayStartsNewRound() {
		MyGameManager game = World.Play();
		Engine.Wait(4);
		game.GameFailed(GameFailTypes.Critic);
		Assert.False(EverGreen.isGameRunning);
		World.Tap("btn_replay");
		Assert.True(EverGreen.isGameRunning);
		Assert.False(EverGreen.gameOverReport.activeSelf);
		Assert.Null(GameObject.Find("btn_replay"));
		Assert.Equal("59", Timer());
	}

	[Fact]
	public void SettingsSlidersSetVolumes() {
		World.Play();
		World.Tap("btn_settings");
		string[] l = World.Labels();
		Assert.Contains("SETTINGS :", l);
		Assert.Contains("MUSIC : 35 / 100 ", l);
		Assert.Contains("SOUND : 50 / 100 ", l);
		DrawnItem[] s = Find("slider");
		TapAt(s[0], 0.2f);
		TapAt(s[1], 0.8f);
		Engine.Step();
		Assert.Equal(20, Mathf.RoundToInt(EverGreen.volume_music_value));
		Assert.Equal(80, Mathf.RoundToInt(EverGreen.volume_sound_value));
		Assert.Contains("SOUND : 80 / 100 ", World.Labels());
		Assert.Equal(0.8, EverGreen.barrelMotor.audio.volume, 3);
		Assert.Equal(0.4, EverGreen.barrelMotor.audio_gunshot.volume, 3);
		Assert.Equal(0.2, GameObject.Find("Background").GetComponent<AudioSource>().volume, 3);
	}

	[Fact]
	public void UpgradesBoughtFromPanel() {
		MyGameManager game = World.Play();
		game.toplamKazanilanAltin = 1001;
		World.Tap("btn_upgrade");
		Assert.Contains("UPGRADES :", World.Labels());
		Assert.Contains("Total Credits : 1001", World.Labels());
		Assert.Single(Find("img_btn_satin_alinmis"));
		DrawnItem[] buy = Find("img_btn_satinal");
		TapAt(buy[0]);
		TapAt(buy[1]);
		Engine.Step();
		Assert.Equal(3, Find("img_btn_satin_alinmis").Length);
		Assert.Single(Find("img_btn_kredi_yetersiz"));
		Assert.Contains("Total Credits : 1", World.Labels());
		World.Tap("btn_upgrade");
		game.GameStop();
		World.Tap("btn_replay");
		Assert.Equal("99", Timer());
		Assert.Equal("99", World.Labels()[0]);
	}

	[Fact]
	public void UpgradeRefusals() {
		MyGameManager game = World.Play();
		UpgradeMotor m = EverGreen.upgradeMotor;
		game.toplamKazanilanAltin = 499;
		Assert.Equal(SatinAlmaIslemSonuclari.KrediYetersiz, m.UpgradeSatinAl(UpgradeObjeTipleri.ProLoader));
		Assert.Equal(SatinAlmaIslemSonuclari.BelirsizHata, m.UpgradeSatinAl((UpgradeObjeTipleri)9));
		Assert.Equal(499, game.toplamKazanilanAltin);
		game.toplamKazanilanAltin = 600;
		Assert.Equal(SatinAlmaIslemSonuclari.Basarili, m.UpgradeSatinAl(UpgradeObjeTipleri.ProLoader));
		game = World.Play(Application.persistentDataPath);
		Assert.Equal(100, game.toplamKazanilanAltin);
		Assert.Equal(SatinAlmaIslemSonuclari.Tukenmis, EverGreen.upgradeMotor.UpgradeSatinAl(UpgradeObjeTipleri.ProLoader));
		Assert.Equal(100, game.toplamKazanilanAltin);
		Assert.Equal("Not More Stars To Buy", m.UpgradeSatinAlmaHatalariBas(SatinAlmaIslemSonuclari.KrediYetersiz));
		Assert.Equal("This upgrade is not for sale", m.UpgradeSatinAlmaHatalariBas(SatinAlmaIslemSonuclari.Tukenmis));
		// Each refusal result maps to its own message text.
		Assert.Equal("Unidentified Error! Code: USS#1", m.UpgradeSatinAlmaHatalariBas(SatinAlmaIslemSonuclari.BelirsizHata));
	}

	[Fact]
	public void InfoPages() {
		World.Play();
		World.Tap("btn_help");
		Assert.NotNull(GameObject.Find("pg_main"));
		Assert.NotNull(GameObject.Find("mesaj_arka_plan"));
		Assert.Null(GameObject.Find("btn_info_main_link"));
		Assert.True(EverGreen.isGamePaused);
		World.Tap("btn_info_howwhattoshoot");
		Assert.NotNull(GameObject.Find("pg_shootinfo"));
		Assert.Null(GameObject.Find("pg_main"));
		World.Tap("btn_info_main_link");
		Assert.NotNull(GameObject.Find("pg_main"));
		Assert.Null(GameObject.Find("pg_shootinfo"));
		Assert.Null(GameObject.Find("btn_info_main_link"));
		World.Tap("btn_info_comboshots");
		Assert.NotNull(GameObject.Find("pg_comboshots"));
		Assert.NotNull(GameObject.Find("btn_info_main_link"));
		World.Tap("btn_help");
		Assert.Null(GameObject.Find("pg_comboshots"));
		Assert.Null(GameObject.Find("mesaj_arka_plan"));
		Assert.True(EverGreen.isGameRunning);
	}

	[Fact]
	public void EscapeClosesPanelThenOpensPrompt() {
		World.Play();
		World.Tap("btn_settings");
		Engine.Key(KeyCode.Escape);
		Assert.DoesNotContain("SETTINGS :", World.Labels());
		Assert.True(EverGreen.isGameRunning);
		Assert.Empty(Find("Wanna Exit ?"));
		Engine.Key(KeyCode.Escape);
		Assert.Single(Find("Wanna Exit ?"));
		Assert.True(EverGreen.isGamePaused);
		Assert.Equal(0, Time.timeScale);
		World.Tap("btn_settings");
		Assert.DoesNotContain("SETTINGS :", World.Labels());
		World.TapGui(" NO! KEEP ON PLAYING");
		Engine.Step();
		Assert.Empty(Find("Wanna Exit ?"));
		Assert.True(EverGreen.isGameRunning);
		Assert.Equal(1, Time.timeScale);
		World.Tap("btn_settings");
		Assert.Contains("SETTINGS :", World.Labels());
	}

	[Fact]
	public void QuitAfterASecond() {
		World.Play();
		Engine.Key(KeyCode.Escape);
		World.TapGui(" YES! QUIT FOR NOW");
		Engine.Step();
		Assert.Contains(World.Labels(), l => l.StartsWith("Rest, COWBOY..."));
		Engine.Wait(0.9f);
		Assert.False(Engine.QuitRequested);
		Engine.Wait(0.2f);
		Assert.True(Engine.QuitRequested);
		Assert.Contains("quit", Engine.LogLines);
	}
}
