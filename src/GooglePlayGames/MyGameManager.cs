/*
 * Runs a shooting game as one persistent component. On its first Awake it builds pools of
 * throwable prefabs and combo message objects. Start and GameRun then reset the round and launch
 * coroutines that throw pooled objects and queued bonus objects while EverGreen.isGameRunning is
 * true. GameFailed counts misses and calls GameStop, which clears the screen, turns the score into
 * gold, shows the game-over UI and writes a SaveDataObject with BinaryFormatter. Saved data loads
 * lazily through MySavedStats, behind a binder that limits which types the file may contain.
 * UpgradeMotor merges bought upgrade counts from the save and spends gold on new purchases, saving
 * right after each one.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Outcomes of UpgradeSatinAl; UpgradeSatinAlmaHatalariBas turns each one into a player-facing
/// message.
/// </summary>
public enum SatinAlmaIslemSonuclari
{
Basarili,
KrediYetersiz,
DahaOnceAlinmis,
Tukenmis,
Inactive,
BelirsizHata
}

/// <summary>
/// GameFailed takes one life for Standart and ends the round at once for every other value.
/// </summary>
public enum GameFailTypes
{
Standart = 1,
Critic = 2,
OutOfTime = 3,
OutOfBullet = 4,
PatlayiciVurulmus = 5
}

public enum UpgradeObjeTipleri { 
	DoubleBelt = 1,
	TimeShifter = 2,
	ProLoader = 3
}

public enum MadalyaTipleri { 
	ComboNovice = 1,
	ComboMaster = 2,
	ComboHero = 3,
	RichieRich = 4,
	EveryBulletCounts = 5,
	YouLuckyLuke = 6
}

public enum AchievementTipleri { 
	ComboAmigo = 1,
	ComboHero = 2,
	YouLuckyLuke = 3,
	EveryBulletCounts = 4,
	RoyalOne = 5,
	Desperado = 6,
	GunLoader = 7
}

/// <summary>
/// Values queued in listeAtilmayiBekleyenBonusObjeleri and matched against each pooled bonus
/// object's bonusTipi when it is thrown.
/// </summary>
public enum BonusObjeTipleri {
	BonusYok = 0,
	BonusCan = 1,
	BonusZaman = 2,
	BonusKursun = 3
}

/// <summary>
/// ObjeFirlat uses the explosive pool for Patlayici and the normal pool for any other value,
/// BonusObje included.
/// </summary>
public enum AtilabilirObjeTipleri  {
	NormalObje = 0,
	Patlayici = 1,
	BonusObje = 2
}

public enum ComboDurumu {
	Bekliyor = 0,
	Aktif = 1
}

/// <summary>
/// Instance holds the first copy to awaken; later copies destroy their own game object, so pools
/// and coroutines exist once.
/// </summary>
public class MyGameManager : MonoBehaviour {
	/* ************************************* INITIALIZERS -- GLOBAL VARIABLES */
	public static MyGameManager Instance { get; private set;}
	/// <summary>
	/// The first read loads the file, or defaults when there is none, and copies the volumes into
	/// EverGreen. It also clamps gold and the game count to zero or more, so a saved ToplamAltin of
	/// -3 becomes 0. Later reads return the cached object until SaveMyStats replaces it. GameKur
	/// must have set kayitDosyası before the first read.
	/// </summary>
	public SaveDataObject MySavedStats { 
		get {
			if(mySavedStats == null) {
				mySavedStats = LoadMyData();
                EverGreen.volume_music_value = mySavedStats.volume_music_value;
                EverGreen.volume_sound_value = mySavedStats.volume_sound_value;
                toplamKazanilanAltin = Mathf.Max(mySavedStats.ToplamAltin, 0);
                oynanan_oyun_adedi = Mathf.Max(mySavedStats.OynananOyunAdedi, 0);
			}
			return mySavedStats;
		} 
		private set {
			mySavedStats = value;
		}
	}
	public int playerScore = 0;
	public int oyunSonuKazanilanAltin = 0;
	/// <summary>
	/// Base time and bullet totals; SaveMyStats adds upgrade bonuses to them, so TimeShifter's 40
	/// gives 99.
	/// </summary>
	public int toplam_oyun_suresi = 59;
	public int toplam_kursun_sayisi = 59;
    public int toplamKazanilanAltin = 0;
    private int oynanan_oyun_adedi = 0;
    private SaveDataObject mySavedStats;
	private string kayitDosyası = string.Empty;
	/// <summary>
	/// Static, so the in-game new-best message shows at most once per round; GameRun clears it.
	/// </summary>
	private static bool oyunIcindeYeniBestScoreUyarisiDahaOncedenCikti = false;
	public List<AtilabilirObjeler> listeBekleyenObjeler = new List<AtilabilirObjeler>();
	public List<AtilabilirObjeler> listeBonusBekleyenObjeler = new List<AtilabilirObjeler>();
	public List<AtilabilirObjeler> listePatlayiciBekleyenObjeler = new List<AtilabilirObjeler>();
	public List<GameObject> listeBekleyenComboMesajObjeleri = new List<GameObject>();
	/// <summary>
	/// Bonus types waiting to be thrown; AtilmayiBekleyenBonusObjeleriniGonder drains it once a
	/// second.
	/// </summary>
	private List<BonusObjeTipleri> listeAtilmayiBekleyenBonusObjeleri = new List<BonusObjeTipleri>();
	private readonly object _lock = new object();
	/// <summary>
	/// Lives left in the current round; GameRun resets it to max_fail_limit, which is 3.
	/// </summary>
	public int failLimit;
	private int max_fail_limit = 3;
	public ProgressBar myProgressBar;
	/// <summary>
	/// While true, AtisSeriniYap runs the fixed tutorial throws before the score-based series.
	/// </summary>
	private bool egitim_atislari_yap = true;
	/// <summary>
	/// Throw counter that drives the tutorial script and the periodic explosives and bonuses in
	/// AtisSeriniYap.
	/// </summary>
	public static int toplamAtisSerisi = 0;
	/// <summary>
	/// Makes a second AtisSeriniYap exit at once while one series loop is already running.
	/// </summary>
	private static bool aktifAtisSerisiYapiliyor = false;
	public Vector2 ekran_genisligi = new Vector2(0f, 0f);
	public FacebookMotor facebookMotor = null;
	public MenuButtonManager menuButtonManagerScript = null;
	public AudioSource background_sound_source = null;
	public bool highScoreFacebookScoreboardaGonderilemedi = false;
	public GameOverButtonMotor gameoverButtonMotor = null;
	public GooglePlayServicesMotor googlePlayServicesMotor = null;
	public GoogleAdmobMotor googleAdmobMotor = null;
    public bool achievement_gunloader_gonderildi = false;
	public string link_market_google_play = "market://details?id=com.ralsara.tapcowboy";
	private List<AtilabilirObjeler> firlatilacakTurdekiObjeler;

	/// <summary>
	/// The first instance becomes persistent and builds all pools in GameKur before Start calls
	/// GameRun.
	/// </summary>
	void Awake() {
		if(Instance == null) {
			DontDestroyOnLoad(gameObject);
			Instance = this;
			Instance.GameKur();
		}
		else if(Instance != this) {
			Destroy(gameObject);
		}
		highScoreFacebookScoreboardaGonderilemedi = false;

		facebookMotor = gameObject.AddComponent(typeof(FacebookMotor)) as FacebookMotor;
		facebookMotor.Kur();

		googlePlayServicesMotor = gameObject.AddComponent(typeof(GooglePlayServicesMotor)) as GooglePlayServicesMotor;
		googlePlayServicesMotor.Kur();

		googleAdmobMotor = gameObject.AddComponent(typeof(GoogleAdmobMotor)) as GoogleAdmobMotor;
	}

	/// <summary>
	/// Adds puan to the score. Once the score beats the saved high score, the score text turns
	/// green and the new-best coroutine starts, but only once per round. GameRun calls this with 0
	/// to refresh the display.
	/// </summary>
	public void OyuncuPuanDegistir(int puan = 0) {
		playerScore += puan;
		if(yeniHighScoreYaptimi()) {
			myProgressBar.playerScoreYaziRengiDegistir(Color.green);
			if(!oyunIcindeYeniBestScoreUyarisiDahaOncedenCikti) {
				oyunIcindeYeniBestScoreUyarisiDahaOncedenCikti = true;
				StartCoroutine(myProgressBar.oyunIcindeYeniBestScoreUyarisiCikart());
			}
		}
	}

	private bool yeniHighScoreYaptimi() {
		// Both conditions must hold: with a saved HighScore of 3, a score of 4 is not a new best,
		// because it is not above 5.
		if(playerScore > MySavedStats.HighScore && playerScore > 5) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds five rows that shrink from 6 to 2 objects, 20 in all. Row values go from 2 to 6 and
	/// heights from 3 to 7 above EverGreen.rafSiseIlkPozisyon, with columns 3 units apart. For
	/// example, the first row has 6 objects worth 2 each at height 3.
	/// </summary>
	private void comboMesajlariniTuret() {
		GameObject newPrefab;
		float verticalPosition = 2f;
		int satirdakiComboAdedi = 7;
		int comboSayiDegeri = 1;
		for(int comboSira = 0; comboSira < 5; comboSira++) {
			verticalPosition++;
			satirdakiComboAdedi--;
			comboSayiDegeri++;

			for(int comboSutunu = 0; comboSutunu < satirdakiComboAdedi; comboSutunu++) {
				Vector2 newPosition = EverGreen.rafSiseIlkPozisyon + new Vector2((comboSutunu * 3f), verticalPosition);
				GameObject myPrefab = (GameObject)Resources.Load("Prefabs/combo", typeof(GameObject));
				newPrefab = (GameObject)Instantiate(myPrefab, newPosition, Quaternion.identity);
				newPrefab.GetComponent<ComboObjesi>().Kur(comboSutunu, comboSayiDegeri, newPosition);
				listeBekleyenComboMesajObjeleri.Add(newPrefab);
			}
		}
	}

	/// <summary>
	/// Creates adet copies of one prefab at the origin; each copy's Kur receives its index and the
	/// shelf level.
	/// </summary>
	private void cokluSayidaAtilablirObjeTuret(string prefabPath, int adet, float rafSeviyesi = 0f) {
		GameObject myPrefab = (GameObject)Resources.Load(prefabPath, typeof(GameObject));
		for(int i = 0; i < adet; i++) {
			GameObject newPrefab = (GameObject)Instantiate(myPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
			newPrefab.GetComponent<AtilabilirObjeler>().Kur(i, rafSeviyesi);
		}
	}

	public void ObjeyiBitir(GameObject myObj) {
		myObj.GetComponent<AtilabilirObjeler>().inaktifYap();
	}

	/// <summary>
	/// The integer Range gives indexes 0 to 9 of EverGreen.firlatmaForceListesi, and throws to the
	/// left mirror x, so (3, 8) becomes (-3, 8).
	/// </summary>
	private Vector2 getForce(bool rightForce = true) {
		Vector2 randomForce = EverGreen.firlatmaForceListesi[UnityEngine.Random.Range(0, 10)];
		if(!rightForce) {
			randomForce = new Vector2((randomForce.x * -1), randomForce.y);
		}
		return randomForce;
	}

	/// <summary>
	/// Takes the same lock as the sender coroutine's copy-and-clear step, so a bonus added here is
	/// neither lost nor thrown twice.
	/// </summary>
	public void AtilmasiIcinBonusObjeKaydet(BonusObjeTipleri myBonus) {
		lock(_lock) {
			listeAtilmayiBekleyenBonusObjeleri.Add(myBonus);
		}
	}

	/// <summary>
	/// Every second it copies and clears the queue under the lock and then throws outside it, so
	/// new bonuses can queue meanwhile. For each queued type it throws the first inactive pooled
	/// object with that bonusTipi, one per second. A type with no free object is dropped. The loop
	/// ends when the round stops.
	/// </summary>
	private IEnumerator AtilmayiBekleyenBonusObjeleriniGonder() {
		while(EverGreen.isGameRunning) {
			if(listeAtilmayiBekleyenBonusObjeleri.Count > 0) {
				List<BonusObjeTipleri> temp_list = new List<BonusObjeTipleri>();
				lock(_lock) {
					foreach(BonusObjeTipleri temp in listeAtilmayiBekleyenBonusObjeleri) {
						temp_list.Add(temp);
					}
					listeAtilmayiBekleyenBonusObjeleri.Clear();
				}
				foreach(BonusObjeTipleri atilacak_bonus_obje_tipi in temp_list) {
					if(!EverGreen.isGameRunning) {
						break;
					}
					foreach(AtilabilirObjeler myObj in listeBonusBekleyenObjeler) {
						if(!myObj.isAktif && (myObj.bonusTipi == atilacak_bonus_obje_tipi)) {
							BonusObjesiFirlat(myObj);
							break;
						}
					}
					yield return new WaitForSeconds(1f);
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// The caller passes an inactive object. Side 1 starts at EverGreen.bonusFirlatmaNoktalari[1]
	/// and moves left at 5 units per second; side 0 starts at index 0 and moves right, so the array
	/// needs at least two points.
	/// </summary>
	private void BonusObjesiFirlat(AtilabilirObjeler myBonus) {
		GameObject atilacakObje = null;
		int fireFromLeft = UnityEngine.Random.Range(0, 2);
		Vector2 currentObjForce;
		if(fireFromLeft == 1) {
			currentObjForce = new Vector2(-5f, 0f);
		}
		else { 
			currentObjForce = new Vector2(5f, 0);
		}
		if(!myBonus.isAktif) {
			atilacakObje = myBonus.gameObject;
		}
		atilacakObje.transform.position = EverGreen.bonusFirlatmaNoktalari[fireFromLeft];
		atilacakObje.GetComponent<AtilabilirObjeler>().aktifYap();
		atilacakObje.transform.rigidbody2D.velocity = currentObjForce;
	}

	/// <summary>
	/// Chooses the pool, picks one of four launch points and a force that pushes away from the
	/// chosen side. It then counts the pool's inactive objects and takes the randomIndex-th of
	/// them. If the inactive ones sit at positions 1, 4 and 5 and randomIndex is 2, the object at
	/// position 5 is thrown.
	/// </summary>
	public void ObjeFirlat(AtilabilirObjeTipleri objeTuru = AtilabilirObjeTipleri.NormalObje) {
		switch(objeTuru) {
			case AtilabilirObjeTipleri.Patlayici:
				firlatilacakTurdekiObjeler = listePatlayiciBekleyenObjeler;
				break;
			default: 
				firlatilacakTurdekiObjeler = listeBekleyenObjeler;
				break;
		}
		int fireFromLeft = UnityEngine.Random.Range(0, 4); // 0, 1 -> left; 2, 3 -> right
		bool rightForce = true;
		if(fireFromLeft > 1) {
			rightForce = false;
		}
		Vector2 currentObjForce = getForce(rightForce);
		GameObject atilacakObje = null;
		lock(_lock) {
			int bekleyenObjeSayisi = 0;
			foreach(AtilabilirObjeler myObj in firlatilacakTurdekiObjeler) {
				if(!myObj.isAktif) {
					bekleyenObjeSayisi++;
				}
			}
			// With no inactive objects the counter never matches, so the method returns without
			// throwing anything.
			int randomIndex = UnityEngine.Random.Range(0, bekleyenObjeSayisi);
			int counter = 0;
			foreach(AtilabilirObjeler myObj in firlatilacakTurdekiObjeler) {
				if(!myObj.isAktif) {
					if(counter == randomIndex) {
						atilacakObje = myObj.oyunObjesi;
						break;
					}
					counter++;
				}
			}
			if(atilacakObje == null) {
				return;
			}
			atilacakObje.transform.position = EverGreen.firlatmaNoktalari[fireFromLeft];
			atilacakObje.GetComponent<AtilabilirObjeler>().aktifYap();
			atilacakObje.transform.rigidbody2D.velocity = currentObjForce;
			EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_object_airborne, 1f);
		}
	}

	/// <summary>
	/// Starts the first round as soon as the scene begins.
	/// </summary>
	void Start() {
		GameRun();
	}

	/// <summary>
	/// A Standart fail plays the miss sound, updates the life display and takes one life; three
	/// such fails take lives from 3 to 0. Every other type sets the lives to 0. Either way,
	/// reaching 0 shows the reason and calls GameStop.
	/// </summary>
	public void GameFailed(GameFailTypes failType) {
		switch(failType) {
			case GameFailTypes.PatlayiciVurulmus:
				failLimit = 0;
			break;
			case GameFailTypes.Critic:
				failLimit = 0;
			break;
			case GameFailTypes.OutOfTime:
				failLimit = 0;
			break;
			case GameFailTypes.OutOfBullet:
				failLimit = 0;
			break;
			default:
				EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_missed, 1f);
				myProgressBar.HandlerCanGosterimDegisikligi(1);
				failLimit--;
				break;
		}
		if(failLimit <= 0) {
			myProgressBar.kaybetmeSebebiniEkranaBas(failType);
			GameStop();
		}
	}

	/// <summary>
	/// Sets the save path and screen size, then runs EverGreen.Kur before creating any prefab. It
	/// makes five normal kinds of 6 each, three bonus kinds of 2 each and 6 dynamite, each kind at
	/// its own shelf level, then the combo messages. Finally it looks up the scene objects.
	/// </summary>
	private void GameKur() {
		kayitDosyası = Application.persistentDataPath + "/mysav.dat";
		ekran_genisligi = new Vector2(Screen.width, Screen.height);

		EverGreen.Kur();
		cokluSayidaAtilablirObjeTuret("Prefabs/bottle", 6, 0f);
		cokluSayidaAtilablirObjeTuret("Prefabs/winebottle", 6, (-6f));
		cokluSayidaAtilablirObjeTuret("Prefabs/atnali", 6, (-12f));
		cokluSayidaAtilablirObjeTuret("Prefabs/serifyildizi", 6, (-16f));
		cokluSayidaAtilablirObjeTuret("Prefabs/siseyesil", 6, (-20f));
		cokluSayidaAtilablirObjeTuret("Prefabs/bonuscan", 2, (-22f));
		cokluSayidaAtilablirObjeTuret("Prefabs/bonuskumsaati", 2, (-24f));
		cokluSayidaAtilablirObjeTuret("Prefabs/bonuskursun", 2, (-28f));
		cokluSayidaAtilablirObjeTuret("Prefabs/patlayicidinamit", 6, (-32f));
		comboMesajlariniTuret();
		myProgressBar = GetComponent<ProgressBar>();
		// GameObject.Find needs an object named _menuButtons in the scene; the Background object
		// is optional.
		menuButtonManagerScript = GameObject.Find("_menuButtons").GetComponent<MenuButtonManager>();
		if(GameObject.Find("Background")) {
			background_sound_source = GameObject.Find("Background").GetComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Stops every coroutine first so none from the last round keep throwing, and refuses to start
	/// while a round is running. It copies the saved time and bullet totals into the progress bar,
	/// then resets lives, score, UI, counters and tutorial mode. Last, it starts the throw loop and
	/// the bonus sender.
	/// </summary>
	public void GameRun() {
		StopAllCoroutines();
		if(EverGreen.isGameRunning) {
			Debug.Log("Err! - Game has already begun?");
			return;
		}
		myProgressBar.Toplam_Oyun_Suresi = mySavedStats.ToplamOyunSuresi;
		myProgressBar.Toplam_Kursun_Sayisi = mySavedStats.ToplamKursunSayisi;
		EverGreen.isGameRunning = true;
		failLimit = max_fail_limit;
		EverGreen.gameOverReport.SetActive(false);
		menuButtonManagerScript.btn_replay.SetActive(false);
		menuButtonManagerScript.aktif_aksiyon = "bos";
		playerScore = 0;
		OyuncuPuanDegistir(0);
		EverGreen.barrelMotor.oyuncuObjesiTiklandi(true);
		EverGreen.barrelMotor.Resetle();
		Instance.myProgressBar.ResetAllData();
		EverGreen.barrelMotor.txt_reload_warning_goster = false;
		toplamAtisSerisi = 0;
		egitim_atislari_yap = true;
		// With 2 seconds, each series is followed by a 2 second pause, and the throws inside it
		// are 0.2 to 0.5 seconds apart.
		StartCoroutine(AtisSeriniYap(2f));
		oyunIcindeYeniBestScoreUyarisiDahaOncedenCikti = false;
		StartCoroutine(AtilmayiBekleyenBonusObjeleriniGonder());
		oyunSonuKazanilanAltin = 0;
	}

	/// <summary>
	/// Ignores repeat calls. It deactivates active objects in all three pools and stops the
	/// coroutines. It then counts the game, shows the results and gold, and saves.
	/// </summary>
	public void GameStop() {
		if(!EverGreen.isGameRunning) {
			Debug.Log("Err! - Game has already ended?");
			return;
		}
		EverGreen.isGameRunning = false;
		foreach(AtilabilirObjeler myObj in listeBekleyenObjeler) {
			if(myObj.isAktif) {
				myObj.inaktifYap();
			}
		}
		foreach(AtilabilirObjeler myObj in listeBonusBekleyenObjeler) {
			if(myObj.isAktif) {
				myObj.inaktifYap();
			}
		}
		foreach(AtilabilirObjeler myObj in listePatlayiciBekleyenObjeler) {
			if(myObj.isAktif) {
				myObj.inaktifYap();
			}
		}
		Instance.myProgressBar.running = false;
		aktifAtisSerisiYapiliyor = false;
		StopAllCoroutines();
		// The check runs before the increment, so the ad shows when the stored count is 5, 10 and
		// so on, at the end of the 6th, 11th and later games counted in the save.
		if((oynanan_oyun_adedi>0) && ((oynanan_oyun_adedi%5)==0)) {
			googleAdmobMotor.ReklamInterstitialGoster();
		}
		oynanan_oyun_adedi++;
        // Once more than 250 games are counted, every later GameStop calls AchievementAc for
        // RoyalOne again.
        if(oynanan_oyun_adedi > 250) {
            googlePlayServicesMotor.AchievementAc(AchievementTipleri.RoyalOne);
        }
		EverGreen.gameOverReport.SetActive(true);
		menuButtonManagerScript.btn_replay.SetActive(true);
		// Runs before SaveMyStats, so the score is compared with the old saved high score.
		if(yeniHighScoreYaptimi()) {
			myProgressBar.txt_new_best_score_uyarisi_cikart_durumu = true;
			facebookMotor.FacebookSubmitScore();
		    googlePlayServicesMotor.SubmitScore();
		}
		else {
			myProgressBar.txt_new_best_score_uyarisi_cikart_durumu = false;
			myProgressBar.txt_high_score_goster = true;
		}
		EverGreen.barrelMotor.txt_reload_warning_goster = false;
		myProgressBar.txt_kaybetme_aciklamasi_goster = true;
		
		// A score of 250 or more gives 3 gold, 101 to 249 gives 2, 25 to 100 gives 1 and anything
		// lower gives 0. So 100 gives 1 and 101 gives 2.
		if(playerScore >= 250) {
			oyunSonuKazanilanAltin = 3;
		}
		else if((playerScore > 100) && (playerScore < 250)) {
			oyunSonuKazanilanAltin = 2;
		}
		else if(playerScore >= 25) {
			oyunSonuKazanilanAltin = 1; 
		}
		else {
			oyunSonuKazanilanAltin = 0;
		}
		toplamKazanilanAltin += oyunSonuKazanilanAltin;
		StartCoroutine(myProgressBar.OyunSonuAltinKazanclariniGoster(3, oyunSonuKazanilanAltin));
		// Saving here writes the new gold total and game count to the file and refreshes
		// MySavedStats.
		SaveMyStats();
	}

	/// <summary>
	/// Loops while the round runs: the tutorial phase first, then series whose size depends on the
	/// score, each followed by beklemeSuresi.
	/// </summary>
	private IEnumerator AtisSeriniYap(float beklemeSuresi = 0f) {
		if(aktifAtisSerisiYapiliyor) {
			yield break;
		}
		while(EverGreen.isGameRunning) {
			aktifAtisSerisiYapiliyor = true;
			int atisAdedi = 0;
			//---------------------------------------- Egitim Asamasi
			while(egitim_atislari_yap) {
				// The tutorial throws at counts 0 to 9; counts 4 and 7 throw explosives, and count
				// 5 first queues three bonuses 1 second apart. At count 10 the counter resets to 0
				// and the flag clears, but the body still throws one normal object. That makes
				// eleven throws and leaves the counter at 1.
				if(toplamAtisSerisi > 9) {
					toplamAtisSerisi = 0;
					egitim_atislari_yap = false;
				}
				AtilabilirObjeTipleri egitim_icin_atilacak_obje = AtilabilirObjeTipleri.NormalObje;
				switch(toplamAtisSerisi) { 
					case 4:
					case 7:
						egitim_icin_atilacak_obje = AtilabilirObjeTipleri.Patlayici;
						break;
					case 5:
						listeAtilmayiBekleyenBonusObjeleri.Add(BonusObjeTipleri.BonusCan);
						yield return new WaitForSeconds(1f);
						listeAtilmayiBekleyenBonusObjeleri.Add(BonusObjeTipleri.BonusKursun);
						yield return new WaitForSeconds(1f);
						listeAtilmayiBekleyenBonusObjeleri.Add(BonusObjeTipleri.BonusZaman);
						break;
				}
				ObjeFirlat(egitim_icin_atilacak_obje);
				toplamAtisSerisi++;
				// The integer Range gives 15 to 19, so the tutorial waits 1.5 to 1.9 seconds
				// between throws.
				int bekleme_belirleyici = UnityEngine.Random.Range(15, 20);
				yield return new WaitForSeconds(bekleme_belirleyici / 10f);
			}
			//---------------------------------------- Egitim Asamasi -- X
			//---------------------------------------- Normal Asama

			if(playerScore < 20) {
					// Throws per series: below 20 points it is 2, and from 20 to 49 it is 3. From
					// 50 to 99 it is 3 or 4, and from 100 to 149 it is 3 to 5. From 150 to 169 it
					// is only 3, because the integer Range excludes its top value. From 170 up it
					// is 4 or 5.
					atisAdedi = 2;
			}
			else if(playerScore >= 20 && (playerScore < 50)) {
					atisAdedi = 3;
			}
			else if((playerScore >= 50) && (playerScore < 100)) {
				atisAdedi = UnityEngine.Random.Range(3, 5);
			}
			else if((playerScore >= 100) && (playerScore < 150)) {
				atisAdedi = UnityEngine.Random.Range(3, 6);
			}
			else if((playerScore >= 150) && (playerScore < 170)) {
				atisAdedi = UnityEngine.Random.Range(3, 4);
			}
			else if((playerScore >= 170) && (playerScore < 200)) {
				atisAdedi = UnityEngine.Random.Range(4, 6);
			}
			else if((playerScore >= 200) && (playerScore < 220)) 
			{ 
				atisAdedi = UnityEngine.Random.Range(4, 6);
			}
			else {
				atisAdedi = UnityEngine.Random.Range(4, 6);
			}
			for(int i = 0; i < atisAdedi; i++) {
				if(!EverGreen.isGameRunning) {
					break;
				}
				// With beklemeSuresi at 2, the gap after each throw is between 0.2 and 0.5
				// seconds.
				float beklemeSuresi_ardisikAtislar = UnityEngine.Random.Range(0.2f, (beklemeSuresi / 4f));
				toplamAtisSerisi++;
				// The integer Range gives 1 to 99, and 90 to 99 pick an explosive, so 10 of 99
				// rolls.
				AtilabilirObjeTipleri aticagim_obje = (UnityEngine.Random.Range(1, 100) > 89 ? AtilabilirObjeTipleri.Patlayici : AtilabilirObjeTipleri.NormalObje);
				// Every 7th counted throw adds an extra explosive 0.1 seconds before the chosen
				// object.
				if((toplamAtisSerisi % 7) == 0) {
					ObjeFirlat(AtilabilirObjeTipleri.Patlayici);
					yield return new WaitForSeconds(0.1f);
				}
				ObjeFirlat(aticagim_obje);
				// Only one bonus is queued per throw, in this order: at count 221, which is 13
				// times 17, only the bullet bonus is added.
				if((toplamAtisSerisi % 13) == 0) {
					listeAtilmayiBekleyenBonusObjeleri.Add(BonusObjeTipleri.BonusKursun);
				}
				else if((toplamAtisSerisi % 17) == 0) {
					listeAtilmayiBekleyenBonusObjeleri.Add(BonusObjeTipleri.BonusZaman);
				}
				else if((toplamAtisSerisi % 31) == 0) {
					listeAtilmayiBekleyenBonusObjeleri.Add(BonusObjeTipleri.BonusCan);
				}
				yield return new WaitForSeconds(beklemeSuresi_ardisikAtislar);
			}
			//---------------------------------------- Normal Asama -- X
			// döngünün her bir dönüsünde verilen surede bekler yani hiz ayari girsin diye hazırlamıştım..
			yield return new WaitForSeconds(beklemeSuresi);
		}
		// GameStop also clears this flag, because its StopAllCoroutines call keeps this line from
		// being reached.
		aktifAtisSerisiYapiliyor = false;
	}

	/* ************************************* SAVE / LOAD */
	private void LeaderBoardServisineYukle(int highScore) {
		if(highScore < 1) {
			return;
		}
	}

	/// <summary>
	/// Builds a new SaveDataObject and writes it over the file. It holds the medal status, the
	/// bought upgrades, the higher of the current score and the saved high score, the volumes, the
	/// time and bullet totals, the gold and the game count. Last, it replaces the cached
	/// MySavedStats.
	/// </summary>
	public void SaveMyStats() {
        
        BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(kayitDosyası);
		SaveDataObject data = new SaveDataObject();

        data.kazanilmisMadalyalar = EverGreen.madalyaMotor.MadalyaStatus().ToArray();
        data.satinAlinmisUpgradeObjeleri = EverGreen.upgradeMotor.SatinAlinmisUpgradeObjeleriListesi().ToArray();
        // Reading MySavedStats here loads the file first if it was never read.
        if(playerScore > MySavedStats.HighScore) {
            data.HighScore = playerScore;
			LeaderBoardServisineYukle(playerScore);
			
        }
        else {
            data.HighScore = MySavedStats.HighScore;
        }

        data.volume_music_value = EverGreen.volume_music_value;
        data.volume_sound_value = EverGreen.volume_sound_value;

        // Without a bonus, the 59 defaults of SaveDataObject stay in place; DoubleBelt's 40
        // bullets give 99, which is also pushed into the progress bar at once.
        foreach(UpgradeObjesi upObj in (EverGreen.upgradeMotor.SatinAlinmisUpgradeObjeleriListesi())) {
            if(upObj.bonus_time > 0) {
                data.ToplamOyunSuresi = (toplam_oyun_suresi + upObj.bonus_time);
                myProgressBar.Toplam_Oyun_Suresi = data.ToplamOyunSuresi;
            }
            if(upObj.bonus_kursun > 0) {
                data.ToplamKursunSayisi = (toplam_kursun_sayisi + upObj.bonus_kursun);
                myProgressBar.Toplam_Kursun_Sayisi = data.ToplamKursunSayisi;
            }
        }

        // other
        data.ToplamAltin = this.toplamKazanilanAltin;
        data.OynananOyunAdedi = this.oynanan_oyun_adedi;
		
        bf.Serialize(file, data);
		file.Close();
        // The next MySavedStats read returns this object, so the volume copy and clamping in the
        // getter are skipped.
        MySavedStats = data;
	}

	/// <summary>
	/// Returns a default SaveDataObject when no file exists; the binder is set before Deserialize
	/// so it checks every type read from the file.
	/// </summary>
	private SaveDataObject LoadMyData() {
		SaveDataObject savedData = new SaveDataObject();
		if(File.Exists(kayitDosyası)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new KayitDosyasiBinder();
			using(FileStream file = File.Open(kayitDosyası, FileMode.Open)) {
				savedData = (SaveDataObject)bf.Deserialize(file);
			}
		}
		return savedData;
	}

	/// <summary>
	/// Resolves the requested type and unwraps array element types, so UpgradeObjesi[] is checked
	/// as UpgradeObjesi. It accepts the save classes, the two enums, primitives and strings.
	/// Anything else, or a name that does not resolve, throws SerializationException and stops
	/// Deserialize.
	/// </summary>
	private sealed class KayitDosyasiBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			Type tip = Type.GetType(typeName + ", " + assemblyName);
			Type kontrolTipi = tip;
			while(kontrolTipi != null && kontrolTipi.IsArray) {
				kontrolTipi = kontrolTipi.GetElementType();
			}
			if(kontrolTipi != null && (kontrolTipi == typeof(SaveDataObject) || kontrolTipi == typeof(UpgradeObjesi) || kontrolTipi == typeof(MadalyaTipleri) || kontrolTipi == typeof(UpgradeObjeTipleri) || kontrolTipi.IsPrimitive || kontrolTipi == typeof(string))) {
				return tip;
			}
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}
}

/// <summary>
/// Default values for a player with no save file; the empty arrays let UpgradeMotor.Kur check
/// Length without a null test.
/// </summary>
[Serializable]
public class SaveDataObject {
	public MadalyaTipleri[] kazanilmisMadalyalar;
	public UpgradeObjesi[] satinAlinmisUpgradeObjeleri;
	public int HighScore;
	public int ToplamAltin;
	public int OynananOyunAdedi;
	public int ToplamOyunSuresi = 59;
	public int ToplamKursunSayisi = 59;
    public float volume_music_value = 35f;
    public float volume_sound_value = 50f;
	public SaveDataObject() {
		HighScore = 0;
		kazanilmisMadalyalar = new MadalyaTipleri[] {};
		satinAlinmisUpgradeObjeleri = new UpgradeObjesi[] {};
	}
}

/// <summary>
/// Catalog entry and saved purchase record at once; alinan_adet is the count restored from the
/// save.
/// </summary>
[Serializable]
public class UpgradeObjesi { 

	public bool isAktif = false;
	public bool isTukenmis = false;
	public UpgradeObjeTipleri tip;
	public int fiyati;
	public int max_alinabilecek_adet;
	public int alinan_adet;
	public int bonus_time;
	public int bonus_kursun;

	/// <summary>
	/// Copies its first argument into isTukenmis and stores tip; isAktif stays false until the
	/// caller sets it.
	/// </summary>
	public UpgradeObjesi(bool isAktif, UpgradeObjeTipleri tip) {
		this.isTukenmis = isAktif;
		this.tip = tip;
	}

}

/// <summary>
/// The constructor builds the catalog at once and reads MyGameManager.Instance.MySavedStats, so the
/// manager must already exist.
/// </summary>
public class UpgradeMotor {
	private List<UpgradeObjesi> upgradeObjeListesi = new List<UpgradeObjesi>();
	public UpgradeMotor() {
		Kur();
	}

	private void Kur() {
		// Adds one entry per enum value; all three cost 500 and can be bought once. DoubleBelt
		// adds 40 bullets, TimeShifter adds 40 seconds, and ProLoader adds neither here. Saved
		// counts are matched by tip, so with a max of 1 and 1 bought, 1 minus 1 is below 1 and the
		// entry is sold out. Inactive entries get a max equal to their bought count.
		foreach(UpgradeObjeTipleri upt in Enum.GetValues(typeof(UpgradeObjeTipleri))) {
			UpgradeObjesi upObj = null;
			if(upObj == null) {
				upObj = new UpgradeObjesi(false, upt);
				switch(upObj.tip) {
					case UpgradeObjeTipleri.DoubleBelt:
						upObj.isAktif = true;
						upObj.fiyati = 500;
						upObj.max_alinabilecek_adet = 1;
						upObj.bonus_kursun = 40;
						break;
					case UpgradeObjeTipleri.ProLoader:
						upObj.isAktif = true;
						upObj.fiyati = 500;
						upObj.max_alinabilecek_adet = 1;
						break;
					case UpgradeObjeTipleri.TimeShifter:
						upObj.isAktif = true;
						upObj.fiyati = 500;
						upObj.max_alinabilecek_adet = 1;
						upObj.bonus_time = 40;
						break;
					default: 
						upObj.isAktif = false;
						break;
				}
			}
			if(MyGameManager.Instance.MySavedStats.satinAlinmisUpgradeObjeleri.Length > 0) {
				foreach(UpgradeObjesi satinAlinanUpObje in MyGameManager.Instance.MySavedStats.satinAlinmisUpgradeObjeleri) {
					if(satinAlinanUpObje.tip == upObj.tip) {
						upObj.alinan_adet = satinAlinanUpObje.alinan_adet;
						if((upObj.max_alinabilecek_adet - satinAlinanUpObje.alinan_adet) < 1) {
							upObj.isTukenmis = true;
						}
						break;
					}
				}
			}
			if(!upObj.isAktif) {
				upObj.max_alinabilecek_adet = upObj.alinan_adet;
			}
			upgradeObjeListesi.Add(upObj);
		}
	}

	/// <summary>
	/// Any value without its own case, BelirsizHata included, gets the generic error text.
	/// </summary>
	public string UpgradeSatinAlmaHatalariBas(SatinAlmaIslemSonuclari sonuc) {
		string m = string.Empty;
		switch(sonuc) {
			case SatinAlmaIslemSonuclari.Basarili:
				m = "Upgrade Successfully Installed";
				break;
			case SatinAlmaIslemSonuclari.Tukenmis:
				m = "This upgrade is not for sale";
				break;
			case SatinAlmaIslemSonuclari.Inactive:
				m = "Inactive Upgrade Type";
				break;
			case SatinAlmaIslemSonuclari.DahaOnceAlinmis:
				m = "Already Got That Upgrade";
				break;
			case SatinAlmaIslemSonuclari.KrediYetersiz:
				m = "Not More Stars To Buy";
				break;
			case SatinAlmaIslemSonuclari.BelirsizHata:
			default:
				m = "Unidentified Error! Code: USS#1";
				break;
		}
		return m;
	}
	///<summary>
	///
	///	Bu sistem basarili bir satin almada bizim Permanent Data'mizdan alinan para miktarini dusurecek bir sistemdir.
	///
	///</summary>
	public SatinAlmaIslemSonuclari UpgradeSatinAl(UpgradeObjeTipleri tip) {
		// Checks in order: an unknown tip, then inactive, then sold out, then too little gold. On
		// success it takes the price, counts the purchase, marks the entry sold out when no
		// purchases remain and saves at once. For example, 620 gold buying DoubleBelt leaves 120,
		// and the next save stores 99 bullets.
		SatinAlmaIslemSonuclari sonuc = SatinAlmaIslemSonuclari.BelirsizHata;
		UpgradeObjesi currentUpObj = null;
		foreach(UpgradeObjesi upObj in upgradeObjeListesi) {
			if(upObj.tip == tip) {
				currentUpObj = upObj;
				break;
			}
		}
		if(currentUpObj == null) {
			sonuc = SatinAlmaIslemSonuclari.BelirsizHata;
			return sonuc;
		}
		if(!currentUpObj.isAktif) {
			sonuc = SatinAlmaIslemSonuclari.Inactive;
		}
		else if(currentUpObj.isTukenmis) {
			sonuc = SatinAlmaIslemSonuclari.Tukenmis;
		}
		else if(MyGameManager.Instance.toplamKazanilanAltin < currentUpObj.fiyati) {
			sonuc = SatinAlmaIslemSonuclari.KrediYetersiz;
		}
		else {
			MyGameManager.Instance.toplamKazanilanAltin -= currentUpObj.fiyati;
			currentUpObj.alinan_adet++;
			if((currentUpObj.max_alinabilecek_adet - currentUpObj.alinan_adet) < 1) {
				currentUpObj.isTukenmis = true;
			}
			MyGameManager.Instance.SaveMyStats();
			sonuc = SatinAlmaIslemSonuclari.Basarili;
		}
		return sonuc;
	}

	/// <summary>
	/// Returns the catalog's own entries that have at least one purchase, not copies, so
	/// SaveMyStats stores the live objects.
	/// </summary>
	public List<UpgradeObjesi> SatinAlinmisUpgradeObjeleriListesi() {
		List<UpgradeObjesi> alinanUpgradeObjeleri = new List<UpgradeObjesi>();
		foreach(UpgradeObjesi upObj in upgradeObjeListesi) {
			if(upObj.alinan_adet > 0) {
				alinanUpgradeObjeleri.Add(upObj);
			}
		}
		return alinanUpgradeObjeleri;
	}

	/// <summary>
	/// Returns null when no entry has the requested tip.
	/// </summary>
	public UpgradeObjesi IstenilenTipdeUpgradeObjesiGetir(UpgradeObjeTipleri tip) {
		UpgradeObjesi istenilenTipdekiUpgradeObjesi = null;
		foreach(UpgradeObjesi upObj in upgradeObjeListesi) {
			if(upObj.tip == tip) {
				istenilenTipdekiUpgradeObjesi = upObj;
				break;
			}
		}
		return istenilenTipdekiUpgradeObjesi;
	}

	public bool UpgradeObjesiSatinAlinmismi(UpgradeObjeTipleri tip) {
		bool sonuc = false;
		foreach(UpgradeObjesi upObj in upgradeObjeListesi) {
			if((upObj.tip == tip) && (upObj.alinan_adet > 0)) {
				sonuc = true;
				break;
			}
		}
		return sonuc;
	}

}

namespace GooglePlayGames {
	/// <summary>
	/// Callback shape taking an id, a progress value and an Action that receives a bool.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
