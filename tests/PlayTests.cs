/*
 * Checks play inside a round: the preloader, the object pools, shots through the revolver's
 * chambers, combos, bonuses, reloads, the ProLoader upgrade and each way a round can end. Quiet
 * stops the manager's coroutines and ends every active pooled object, so a test then places its
 * own objects with Put at known points. Volley stacks several at Field and fires once. Chambers
 * are the objects named Mermi: white marks a loaded chamber and ateslenmisMermiRengi a fired one.
 * UnderLocator picks the chamber nearest to mermiBulucu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests {
	/// <summary>
	/// World point where tests stack objects and tap to shoot them.
	/// </summary>
	static readonly Vector3 Field = new Vector3(-3, 2, 0);
	/// <summary>
	/// Log line written when the combo achievement is unlocked, which needs a Play Games sign-in.
	/// </summary>
	const string Amigo = "log: Play Games: achievement unlocked ACHIEVEMENT_ID_COMBO_AMIGO_PLACEHOLDER";

	static MyGameManager Quiet() {
		// Coroutines are stopped first so nothing new becomes active after the pools are cleared.
		MyGameManager game = World.Play();
		game.StopAllCoroutines();
		foreach (AtilabilirObjeler o in Pooled(game).Where(o => o.isAktif)) game.ObjeyiBitir(o.gameObject);
		return game;
	}

	static IEnumerable<AtilabilirObjeler> Pooled(MyGameManager game) {
		return game.listeBekleyenObjeler.Concat(game.listeBonusBekleyenObjeler).Concat(game.listePatlayiciBekleyenObjeler);
	}

	static AtilabilirObjeler Put(IEnumerable<AtilabilirObjeler> pool, Vector3 at) {
		// Takes the first inactive object in the pool, activates it, then moves it. First throws
		// if every object is already active.
		AtilabilirObjeler o = pool.First(p => !p.isAktif);
		o.aktifYap();
		o.transform.position = at;
		return o;
	}

	static AtilabilirObjeler Put(MyGameManager game, BonusObjeTipleri bonus, Vector3 at) {
		// Filters the bonus pool to one bonus kind before picking an inactive object.
		return Put(game.listeBonusBekleyenObjeler.Where(b => b.bonusTipi == bonus), at);
	}

	/// <summary>One shot through n overlapping normal objects.</summary>
	static void Volley(MyGameManager game, int n) {
		for (int i = 0; i < n; i++) Put(game.listeBekleyenObjeler, Field);
		World.Tap(Field);
	}

	/// <summary>The HUD's labels: 1 bullets, 3 seconds, 5 score.</summary>
	static int Hud(int i) {
		return int.Parse(World.Labels()[i]);
	}

	static int Count(string texture) {
		return Engine.Drawn.Count(d => d.text == texture);
	}

	/// <summary>
	/// Steps seconds * 60 frames and gathers every frame's labels, so a label shown for only part
	/// of that time is still found. One second is 60 steps.
	/// </summary>
	static List<string> LabelsOver(float seconds) {
		List<string> seen = new List<string>();
		for (int i = 0; i < seconds * 60; i++) {
			Engine.Step();
			seen.AddRange(World.Labels());
		}
		return seen;
	}

	/// <summary>
	/// True when the reload warning exists in any of the next 60 frames.
	/// </summary>
	static bool WarningSeen() {
		bool seen = false;
		for (int i = 0; i < 60; i++) {
			Engine.Step();
			seen |= GameObject.Find("txt_reload_warning") != null;
		}
		return seen;
	}

	static GameObject[] Chambers() {
		return Engine.Objects.Where(g => g.name == "Mermi").ToArray();
	}

	static GameObject UnderLocator() {
		Vector3 at = EverGreen.barrelMotor.mermiBulucu.position;
		// Distance is |dx| + |dy|, ignoring z, and the nearest chamber wins.
		return Chambers().OrderBy(c => Math.Abs(c.transform.position.x - at.x) + Math.Abs(c.transform.position.y - at.y)).First();
	}

	static void AssertAllLoaded() {
		Assert.All(Chambers(), c => Assert.Equal(Color.white, c.renderer.material.color));
	}

	static void AssertEnded(string text) {
		Assert.False(EverGreen.isGameRunning);
		Assert.True(EverGreen.gameOverReport.activeSelf);
		Assert.Contains(text, LabelsOver(1));
	}

	[Fact]
	public void PreloaderShowsStartAtNineTenthsAndLoadsGameScreenASecondAfterTheTap() {
		World.Start();
		AudioSource music = GameObject.Find("Background").GetComponent<AudioSource>();
		float filled = 0;
		for (Engine.Step(); !Engine.Drawn.Any(d => d.kind == "button"); Engine.Step()) {
			Assert.True(Engine.frameCount < 60);
			Assert.NotNull(GameObject.Find("loading_text"));
			filled = World.Drawn("fullProgressBar").rect.width;
		}
		Assert.InRange(filled, 80f, 89.9f);
		Assert.DoesNotContain(Engine.Drawn, d => d.text == "fullProgressBar");
		World.TapGui("start_button");
		Engine.Wait(0.9f);
		Assert.Null(MyGameManager.Instance);
		Engine.Wait(0.7f);
		Assert.NotNull(MyGameManager.Instance);
		Assert.Single(Engine.Objects, g => g.name == "Background");
		Assert.Same(music, GameObject.Find("Background").GetComponent<AudioSource>());
		Assert.Same(music, MyGameManager.Instance.background_sound_source);
	}

	[Fact]
	public void RoundStartsByItself() {
		MyGameManager game = World.Play();
		Assert.True(EverGreen.isGameRunning);
		Assert.Equal(30, game.listeBekleyenObjeler.Count);
		Assert.Equal(6, game.listeBonusBekleyenObjeler.Count);
		Assert.Equal(6, game.listePatlayiciBekleyenObjeler.Count);
		Assert.Equal(20, game.listeBekleyenComboMesajObjeleri.Count);
		Assert.Equal(new[] { "59", "59", "59", "59", "0", "0" }, World.Labels());
		Assert.Equal(3, Count("ikon_can"));
		Assert.Equal(0, Count("ikon_can_basariz"));
		Engine.Wait(3);
		AtilabilirObjeler[] flying = Pooled(game).Where(o => o.isAktif).ToArray();
		Assert.NotEmpty(flying);
		Vector3[] at = flying.Select(o => o.transform.position).ToArray();
		Engine.Step();
		for (int i = 0; i < flying.Length; i++) {
			Assert.True(flying[i].gameObject.activeSelf);
			Assert.NotEqual(at[i], flying[i].transform.position);
		}
	}

	[Fact]
	public void ShotTurnsTheCylinderFiresAndScores() {
		MyGameManager game = Quiet();
		GameObject before = UnderLocator();
		AtilabilirObjeler target = Put(game.listeBekleyenObjeler, Field);
		World.Tap(Field);
		GameObject fired = UnderLocator();
		Assert.NotSame(before, fired);
		Assert.Equal((Color)EverGreen.barrelMotor.ateslenmisMermiRengi, fired.renderer.material.color);
		Assert.Equal(5, Chambers().Count(c => c.renderer.material.color.Equals(Color.white)));
		Assert.False(target.isAktif);
		Assert.Equal(target.vuruldugundaPuanDegeri + 1, Hud(5));
		Engine.Wait(0.05f);
		Assert.NotNull(GameObject.Find("bullet_cursor"));
		Engine.Wait(0.1f);
		Assert.Null(GameObject.Find("bullet_cursor"));
	}

	[Fact]
	public void AMissBreaksTheStreak() {
		MyGameManager game = Quiet();
		Volley(game, 6);
		World.Tap(Field);
		Volley(game, 5);
		Assert.False(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.YouLuckyLuke));
		Volley(game, 6);
		Assert.True(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.YouLuckyLuke));
	}

	[Fact]
	public void ComboShowsItsPopUpAddsTimeGrantsMedalAndAchievement() {
		MyGameManager game = Quiet();
		Engine.Wait(6);
		int seconds = Hud(3);
		Volley(game, 2);
		Assert.InRange(Hud(3) - seconds, 3, 4);
		ComboObjesi popUp = Assert.Single(game.listeBekleyenComboMesajObjeleri, c => c.activeSelf).GetComponent<ComboObjesi>();
		Assert.Equal(2, popUp.faktor);
		Assert.Equal(ComboDurumu.Aktif, popUp.durum);
		Assert.True(EverGreen.madalyaMotor.MadalyaKazanmisMi(MadalyaTipleri.ComboNovice));
		Assert.Contains(MadalyaTipleri.ComboNovice, game.MySavedStats.kazanilmisMadalyalar);
		Assert.DoesNotContain(Amigo, Engine.LogLines);
		game.googlePlayServicesMotor.Login();
		Volley(game, 2);
		Assert.Contains(Amigo, Engine.LogLines);
	}

	[Fact]
	public void BonusHitsAddBulletsTimeAndLife() {
		MyGameManager game = Quiet();
		Engine.Wait(6);
		for (int i = 0; i < 3; i++) World.Tap("MyPlayer");
		Assert.Equal(41, Hud(1));
		World.Tap(Put(game, BonusObjeTipleri.BonusKursun, Field).transform.position);
		Assert.Equal(53, Hud(1));
		int seconds = Hud(3);
		World.Tap(Put(game, BonusObjeTipleri.BonusZaman, Field).transform.position);
		Assert.InRange(Hud(3) - seconds, 4, 5);
		game.GameFailed(GameFailTypes.Standart);
		Engine.Step();
		Assert.Equal(1, Count("ikon_can_basariz"));
		World.Tap(Put(game, BonusObjeTipleri.BonusCan, Field).transform.position);
		Assert.Equal(0, Count("ikon_can_basariz"));
		Assert.Equal(3, game.failLimit);
		World.Tap(Put(game, BonusObjeTipleri.BonusCan, Field).transform.position);
		Assert.Equal(3, game.failLimit);
	}

	[Fact]
	public void ReloadRefillsFromTheReserveAndAFiredChamberDryFires() {
		MyGameManager game = Quiet();
		for (int i = 0; i < 5; i++) World.Tap(Field);
		Assert.False(WarningSeen());
		World.Tap(Field);
		Assert.True(WarningSeen());
		AtilabilirObjeler target = Put(game.listeBekleyenObjeler, Field);
		World.Tap(Field);
		Assert.Equal("sound: sound_dry_fire", Engine.LogLines.Last());
		Assert.True(target.isAktif);
		Assert.Equal(0, game.playerScore);
		game.ObjeyiBitir(target.gameObject);
		World.Tap("MyPlayer");
		Assert.Equal(53, Hud(1));
		AssertAllLoaded();
		Assert.False(WarningSeen());
	}

	[Fact]
	public void ProLoaderAsksOnlyTheFiredRoundsFromTheReserve() {
		MyGameManager game = Quiet();
		game.toplamKazanilanAltin = 500;
		Assert.Equal(SatinAlmaIslemSonuclari.Basarili, EverGreen.upgradeMotor.UpgradeSatinAl(UpgradeObjeTipleri.ProLoader));
		World.Tap(Field);
		World.Tap(Field);
		World.Tap("MyPlayer");
		Assert.Equal(57, Hud(1));
		AssertAllLoaded();
	}

	[Fact]
	public void ThreeMissedNormalObjectsEndTheRound() {
		// The explosive and the bonus object at y -7 add no failed icon; the count is still 0
		// after the first second. Each normal one placed there adds one, and the third ends the
		// round.
		MyGameManager game = Quiet();
		Put(game.listePatlayiciBekleyenObjeler, new Vector3(-2, -7, 0));
		Put(game.listeBonusBekleyenObjeler, new Vector3(2, -7, 0));
		for (int i = 0; i < 3; i++) {
			Engine.Wait(1);
			Assert.True(EverGreen.isGameRunning);
			Assert.Equal(i, Count("ikon_can_basariz"));
			Put(game.listeBekleyenObjeler, new Vector3(0, -7, 0));
		}
		Engine.Wait(1);
		AssertEnded("MISSED TOO MUCH!");
	}

	[Fact]
	public void AnExplosiveShotEndsTheRound() {
		MyGameManager game = Quiet();
		Put(game.listePatlayiciBekleyenObjeler, Field);
		World.Tap(Field);
		AssertEnded("DON'T SHOOT EXPLOSIVES!");
	}

	[Fact]
	public void TheClockEndsTheRound() {
		Quiet();
		Engine.Wait(55);
		Assert.True(EverGreen.isGameRunning);
		Engine.Wait(10);
		AssertEnded("OUT OF TIME!");
	}

	[Fact]
	public void AnEmptyGunEndsTheRoundAfterAShortReloadIsFired() {
		MyGameManager game = Quiet();
		for (int i = 0; i < 9; i++) World.Tap("MyPlayer");
		Volley(game, 3);
		World.Tap("MyPlayer");
		World.Tap("MyPlayer");
		Assert.Equal(0, Hud(1));
		int taps = 0;
		for (; EverGreen.isGameRunning && taps < 10; taps++) World.Tap(Field);
		Assert.Equal(3, taps);
		Assert.Equal(3, Engine.LogLines.Count(l => l == "sound: sound_shot_fire"));
		AssertEnded("OUT OF BULLETS!");
	}

	[Fact]
	public void RemoveAndGetItemReturnsTheItemAndRemovesIt() {
		List<string> list = new List<string> { "a", "b", "c" };
		Assert.Equal("b", list.RemoveAndGetItem(1));
		Assert.Equal(new[] { "a", "c" }, list);
		Assert.Throws<ArgumentOutOfRangeException>(() => list.RemoveAndGetItem(2));
		Assert.Equal(new[] { "a", "c" }, list);
	}
}
