/*
 * Drives a six-chamber revolver cylinder for mouse-click shooting. Each click is first tested
 * against menu items and the player object, and a hit on either uses the click up. Otherwise,
 * while the game runs, the cylinder turns one step and the chamber under the fixed locator fires
 * if it is still loaded. A fired shot hits every shootable target under the cursor and gives
 * points, bonuses, combos, medals and achievements. Clicking the player object reloads through
 * oyuncuObjesiTiklandi, which asks the progress bar how many bullets may be loaded and fills the
 * chambers in turn. Three counters track hits per load and consecutive hits; a miss, a reload or
 * Resetle clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarrelMotor : MonoBehaviour
{
    /// <summary>
    /// One entry for each child of BarrelHolder named "Mermi", filled once in Awake; the isFired
    /// flags hold the cylinder's loaded state.
    /// </summary>
    List<Mermi> mermiListesi = new List<Mermi>();

    /// <summary>
    /// Chamber count; it sets the rotation step (360 / 6 = 60 degrees) and how many chambers a
    /// reload tries to fill.
    /// </summary>
    private int silahSilindirKursunKapasitesi = 6;

    private Transform barrel;
    public Transform mermiBulucu;

    /// <summary>
    /// Locator position, cached in Awake; firing and reloading both probe this point, so the
    /// chamber turned onto it is the one used.
    /// </summary>
    private Vector3 mermiBulucuPozisyonu;

    private GameObject txt_reload_warning;
    public bool txt_reload_warning_goster = false;

    /// <summary>
    /// Layer masks built as 1 &lt;&lt; layer number for the physics queries.
    /// </summary>
    private int mermiLayerCast, combinedLayerCast, vurulabilirObjelerLayerCast;

    /// <summary>
    /// Successful shots since the last load, targets hit since the last load, and consecutive shots
    /// that hit anything.
    /// </summary>
    private int tekSarjorIleYapilanBasariliAtisAdedi=0, tekSarjorIleVurulanToplamObjeAdedi=0,ardisik_basarili_atis_adedi= 0;

    public Color32 ateslenmisMermiRengi;

    private int silahSilindirBirTurunAcisi;
    public AudioSource audio;
    public AudioSource audio_gunshot;
    public AudioClip sound_shot_fire;
    public AudioClip sound_dry_fire;
    public AudioClip sound_reload;
    public AudioClip sound_yeehaw;
    public AudioClip sound_yeehaw_voice;
    public AudioClip sound_shot_normalobje;
    public AudioClip sound_shot_bonusobje;
    public AudioClip sound_shot_bonusobje_important;
    public AudioClip sound_shot_patlayiciobje;
    public AudioClip sound_missed;
    public AudioClip sound_object_airborne;
    public AudioClip sound_oyunsonu_credits_sesi;
    public AudioClip sound_comboshot;
    public GameObject bullet_cursor;

    public void Resetle()
    {
        tekSarjorIleYapilanBasariliAtisAdedi = tekSarjorIleVurulanToplamObjeAdedi = ardisik_basarili_atis_adedi = 0;
    }


    void Awake()
    {
        tekSarjorIleYapilanBasariliAtisAdedi = tekSarjorIleVurulanToplamObjeAdedi = ardisik_basarili_atis_adedi = 0;

        barrel = transform.Find("BarrelHolder");
        mermiBulucu = transform.Find("AktifMermiBulucu");

        txt_reload_warning = transform.Find("txt_reload_warning").gameObject;
        txt_reload_warning_goster = false;

        mermiBulucuPozisyonu = mermiBulucu.position;

        ateslenmisMermiRengi = new Color32(96, 60, 40, 255);

        mermiLayerCast = 1 << EverGreen.rayCastMermiLayerNumber;
        vurulabilirObjelerLayerCast = 1 << EverGreen.rayCastVurulabilirLayerNumber;
        // Menu buttons and the player object share one mask, so a single ray can tell whether a
        // click belongs to the interface rather than to a shot.
        combinedLayerCast = (1 << EverGreen.rayCastMenuObjeleriGUILayerNumber) | (1 << EverGreen.rayCastMyPlayerLayerNumber);

        foreach (Transform barrelItem in barrel)
        {
            if (barrelItem.name == "Mermi")
            {
                mermiListesi.Add(new Mermi(false, barrelItem.gameObject));
            }
        }

        silahSilindirBirTurunAcisi = 360 / silahSilindirKursunKapasitesi;

        audio.volume = EverGreen.volume_sound_value / 100;
        // Gunshots play at half the general volume here; SaniyedeBirCalis later lowers this to a
        // fifth.
        audio_gunshot.volume = audio.volume / 2;
    }

    void Update()
    {
        #region kursunlari kaybetmis ise
        if (txt_reload_warning_goster == true)
        {
            // Hundredths of the current second, 0 to 99. The warning shows for 0 to 69 and hides
            // for 70 to 99, so it blinks once a second and stays on for 0.7 s; outside a running
            // game it stays on all the time.
            float salise = Mathf.FloorToInt(Time.time * 100) % 100;
            if ((EverGreen.isGameRunning == false) || (salise < 70))
            {
                txt_reload_warning.SetActive(true);
            }
            else
            {
                txt_reload_warning.SetActive(false);
            }
        }
        else
        {
            txt_reload_warning.SetActive(false);
        }
        #endregion


        if (Input.GetMouseButtonDown(0))
        {
            // A click that hits a menu item or the player object is used up here and never fires.
            bool menuItemVuruldu = menuItemlarimiVuruldu();
            if (menuItemVuruldu == true)
            {
                return;
            }

            if (EverGreen.isGameRunning == true)
            {
                #region kursunlari bitirmis ise
                // Running out fails the game only when the progress bar has no bullets left and
                // every chamber is already fired; even then the click goes on to turn the cylinder
                // and dry-fire.
                if (MyGameManager.Instance.myProgressBar.bullet_kalan_adet < 1)
                {
                    bool tumMermilerAtildimi = true;
                    foreach (Mermi mermi in mermiListesi)
                    {
                        if (mermi.isFired == false)
                        {
                            tumMermilerAtildimi = false;
                            break;
                        }
                    }
                    if (tumMermilerAtildimi == true)
                    {
                        MyGameManager.Instance.GameFailed(GameFailTypes.OutOfBullet);
                    }
                }
                #endregion

                // The cylinder turns before firing, so each click fires the chamber that the turn
                // brings under the locator.
                silahSilindiriniBirTurDondur();
                
                if (mermiAtesle() == true)
                {
                    kursunuYolla();
                }
            }
        }
    }

    /// <summary>
    /// Re-applies sound and music volumes once a second while the game runs, so volume changes take
    /// effect during play. The first-load branch of oyuncuObjesiTiklandi starts it, and it ends
    /// when isGameRunning turns false.
    /// </summary>
    IEnumerator SaniyedeBirCalis()
    {
        while (EverGreen.isGameRunning)
        {
            audio.pitch = 1;
            audio.volume = EverGreen.volume_sound_value / 100;
            audio_gunshot.volume = audio.volume / 5;
            MyGameManager.Instance.background_sound_source.volume = EverGreen.volume_music_value / 100;

            yield return new WaitForSeconds(1);
        }
    }

    bool menuItemlarimiVuruldu()
    {
        bool retVal = false;

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Casts from the camera through the cursor for up to 20 units, against the menu and player
        // layers only.
        RaycastHit2D rayCastHit2D = Physics2D.Raycast(ray.origin, ray.direction, 20f, combinedLayerCast);

        if (rayCastHit2D.transform != null)
        {
            retVal = true;

            var tiklananOyunNesnesi = rayCastHit2D.transform.gameObject;

            // The player object reloads only during a running game, but the click is used up
            // either way; any other hit counts as a menu button and is dispatched by its object
            // name.
            if (tiklananOyunNesnesi.layer == EverGreen.rayCastMyPlayerLayerNumber)
            {
                if (EverGreen.isGameRunning == true)
                {
                    oyuncuObjesiTiklandi();
                }
            }
            else
            {
                MyGameManager.Instance.menuButtonManagerScript.AksiyonAl(rayCastHit2D.transform.gameObject.name);
            }

        }

        return retVal;
    }

    bool mermiAtesle()
    {
        bool retVal = false;
        // A zero-direction raycast finds a collider that overlaps the locator point instead of
        // casting along a line.
        RaycastHit2D rayCastHit2DItem = Physics2D.Raycast(mermiBulucuPozisyonu, Vector2.zero, 0.5f, mermiLayerCast);

        if (rayCastHit2DItem.collider != null)
        {
            var gameObjectItem = rayCastHit2DItem.collider.gameObject;
            bool kursunKaldimi = false;

            foreach (Mermi mermiItem in mermiListesi)
            {
                if (mermiItem.oyunObjesi == gameObjectItem)
                {
                    // A loaded chamber becomes fired, darkens to the spent color and plays a
                    // gunshot pitched between 0.8 and 1.2. An already fired chamber only plays the
                    // dry-fire sound and leaves the result false, so no shot is sent.
                    if (mermiItem.isFired == false)
                    {
                        retVal = true;
                        mermiItem.isFired = true;
                        mermiItem.oyunObjesi.renderer.material.color = ateslenmisMermiRengi;
                        audio_gunshot.pitch = UnityEngine.Random.Range(0.8f,1.2f);
                        audio_gunshot.PlayOneShot(sound_shot_fire);
                    }
                    else
                    {
                        audio.PlayOneShot(sound_dry_fire);
                    }
                }
            }

            #region kursunlari kaybetti ise
            // After each probe that found a chamber, a cylinder with no loaded chamber left raises
            // the blinking reload warning.
            foreach (Mermi mermiItem in mermiListesi)
            {
                if (mermiItem.isFired == false)
                {
                    kursunKaldimi = true;
                    break;
                }
            }
            if (kursunKaldimi == false)
            {
                txt_reload_warning_goster = true;
            }
            #endregion

        }

        return retVal;
    }

    void silahSilindiriniBirTurDondur(int dondurulecek_tur_adedi = 1)
    {
        // Turns in world space by 60 degrees times the step count; a count of zero leaves the
        // cylinder where it is.
        barrel.Rotate(0, 0, silahSilindirBirTurunAcisi * dondurulecek_tur_adedi,Space.World);
    }

    void kursunuYolla()
    {
        int playerGainedPoints = 0;
        int basariliAtisAdedi = 0;

        // Leaves a marker at the cursor's world point, pushed five units further along z.
        GameObject.Instantiate(bullet_cursor, Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 5), Quaternion.identity);

        // RaycastAll with zero direction returns every shootable target that overlaps the cursor
        // point, so one shot can hit several overlapping targets.
        RaycastHit2D[] rayCastHit2DList = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 20f, vurulabilirObjelerLayerCast);

        foreach (RaycastHit2D item in rayCastHit2DList)
        {
            var vurulanObje = item.transform.gameObject;
            AtilabilirObjeler AtilabilirObjelerScript = vurulanObje.GetComponent<AtilabilirObjeler>();

            switch ( AtilabilirObjelerScript.objeTuru)
            {
                case AtilabilirObjeTipleri.NormalObje:
                    audio.PlayOneShot(sound_shot_normalobje);
                    break;
                case AtilabilirObjeTipleri.BonusObje:
                    // The bonus bullet value is passed negated, opposite in sign to the reload
                    // request, and the bonus time is added as it is.
                    MyGameManager.Instance.myProgressBar.HandlerBulletToplamAdetDegisikligi(-1 * AtilabilirObjelerScript.vuruldugundaBonusKursunDegeri);
                    MyGameManager.Instance.myProgressBar.HandlerZamanDegisikligi(AtilabilirObjelerScript.vuruldugundaBonusZamanDegeri);
                    
                    if (AtilabilirObjelerScript.vuruldugundaBonusCanDegeri > 0)
                    {
                        audio.PlayOneShot(sound_shot_bonusobje_important);
                        // Lives gained are added to failLimit and clamped to 0..3; with failLimit
                        // 2 and a bonus of 2 the result is 3.
                        MyGameManager.Instance.failLimit = Mathf.Clamp(MyGameManager.Instance.failLimit + AtilabilirObjelerScript.vuruldugundaBonusCanDegeri, 0, 3);
                        MyGameManager.Instance.myProgressBar.HandlerCanGosterimDegisikligi(-1 * AtilabilirObjelerScript.vuruldugundaBonusCanDegeri);
                    }
                    else
                    {
                        audio.PlayOneShot(sound_shot_bonusobje);
                    }
                    
                    
                    break;
                case AtilabilirObjeTipleri.Patlayici:
                    audio.PlayOneShot(sound_shot_patlayiciobje);
                    // Hitting an explosive fails the game at once, but the object is still parked
                    // and counted below.
                    MyGameManager.Instance.GameFailed(GameFailTypes.PatlayiciVurulmus);
                    break;
                default:
                    // Any other type is skipped: it is not parked, not scored and not counted as a
                    // hit.
                    continue;
            }
            // Moving the object off the shootable layer before parking keeps later raycasts from
            // hitting it again.
            vurulanObje.layer = EverGreen.rayCastIgnoreRaycastLayerNumber;
            AtilabilirObjelerScript.vuruldu();

            playerGainedPoints += AtilabilirObjelerScript.vuruldugundaPuanDegeri;
            basariliAtisAdedi++;
        }

        if (basariliAtisAdedi > 0)
        {
            ardisik_basarili_atis_adedi++;

            // Each hit adds one point on top of the object values; two targets worth 10 each give
            // 22.
            playerGainedPoints += basariliAtisAdedi;
            // Combo messages use factor 2 or 3 for those counts, the count itself for 4 or 5, and
            // 6 for six or more; counts of 4 and above grant the top combo medal.
            switch (basariliAtisAdedi)
            {
                case 1:
                    break;
                case 2:
                    comboMesajiCikart(Input.mousePosition,2);

                    EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.ComboNovice);
                    MyGameManager.Instance.googlePlayServicesMotor.AchievementAc(AchievementTipleri.ComboAmigo);
                    break;
                case 3:
                    comboMesajiCikart(Input.mousePosition, 3);
                    EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.ComboMaster);
                    break;
                case 4:
                default:
                    if (basariliAtisAdedi >= 6)
                    {
                        comboMesajiCikart(Input.mousePosition, 6);
                    }
                    else
                    {
                        comboMesajiCikart(Input.mousePosition, basariliAtisAdedi);
                    }
                    EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.ComboHero);
                    MyGameManager.Instance.googlePlayServicesMotor.AchievementAc(AchievementTipleri.ComboHero);
                    break;
            }


            
            // eğer combo olmuşsa bir fazla zaman ekle
            if (basariliAtisAdedi>1)
            {
                // Three hits in one shot add 6 time units and pass -3 to the bullet handler, the
                // same sign as a bonus object's bullet reward.
                MyGameManager.Instance.myProgressBar.HandlerZamanDegisikligi(basariliAtisAdedi * 2);
                MyGameManager.Instance.myProgressBar.HandlerBulletToplamAdetDegisikligi(-1 * basariliAtisAdedi);
            }

            // bir sargı ile 5 vurdu mu?

            tekSarjorIleYapilanBasariliAtisAdedi++;
            // This counts shots, not targets, so the medal comes on the sixth hitting shot since
            // the last load or miss, and then the count restarts.
            if (tekSarjorIleYapilanBasariliAtisAdedi > 5)
            {
                EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.EveryBulletCounts);
                MyGameManager.Instance.googlePlayServicesMotor.AchievementAc(AchievementTipleri.EveryBulletCounts);
                
                tekSarjorIleYapilanBasariliAtisAdedi = 0;
            }


            // favori silahım her zaman bir sargı ile 10 adet obje vurdu mu?

            tekSarjorIleVurulanToplamObjeAdedi+= basariliAtisAdedi;
            
            // Once the total passes 10, for example 9 plus a three-target shot, the medal is
            // granted and the count restarts at zero.
            if (tekSarjorIleVurulanToplamObjeAdedi > 10)
            {
                EverGreen.madalyaMotor.MadalyaKazandir(MadalyaTipleri.YouLuckyLuke);
                MyGameManager.Instance.googlePlayServicesMotor.AchievementAc(AchievementTipleri.YouLuckyLuke);
                tekSarjorIleVurulanToplamObjeAdedi = 0;
            }

            // Not reset after granting, so from the 36th consecutive hitting shot on, the
            // achievement call repeats on every further hit until a miss.
            if (ardisik_basarili_atis_adedi > 35)
            {
                MyGameManager.Instance.googlePlayServicesMotor.AchievementAc(AchievementTipleri.Desperado);
            }

            // Points are applied only while the game still runs.
            if (playerGainedPoints > 0 && EverGreen.isGameRunning == true)
                MyGameManager.Instance.OyuncuPuanDegistir(playerGainedPoints);
        }
        else
        {
            // A fired shot that hits no target clears all three counters; a dry fire never reaches
            // this method and clears nothing.
            tekSarjorIleYapilanBasariliAtisAdedi = tekSarjorIleVurulanToplamObjeAdedi = ardisik_basarili_atis_adedi = 0;
        }
    }

    void comboMesajiCikart(Vector3 pozisyon,int comboFaktoru)
    {
        if (EverGreen.isGameRunning == false)
        {
            return;
        }

        // A zero cursor position shows nothing. Otherwise the first waiting combo object with the
        // matching factor is activated; if none is waiting, no message or sound appears.
        if(pozisyon==Vector3.zero)
        {
            return;
        }

        foreach (GameObject item in MyGameManager.Instance.listeBekleyenComboMesajObjeleri)
        {
            var script = item.GetComponent<ComboObjesi>();
            if (script.durum == ComboDurumu.Bekliyor && script.faktor == comboFaktoru)
            {
                script.AktifYap(pozisyon);
                audio.PlayOneShot(sound_comboshot);
                break;
            }
        }
    }

    /// <summary>
    /// With ilk_yukleme true, starts the volume loop and marks every chamber loaded without asking
    /// the progress bar; otherwise runs a reload paid from the bullet supply.
    /// </summary>
    public void oyuncuObjesiTiklandi(bool ilk_yukleme = false)
    {

        int basarisizAtisAdedi = 0;

        if (ilk_yukleme == true)
        {
            StartCoroutine(SaniyedeBirCalis());

            // kursunları ateşlenmemiş olarak işaretle
            basarisizAtisAdedi = 0;
            foreach (Mermi mermiItem in mermiListesi)
            {
                mermiItem.isFired = false;
                mermiItem.oyunObjesi.renderer.material.color = Color.white;
            }
        }
        else
        {
            if (MyGameManager.Instance.achievement_gunloader_gonderildi != true)
            {
                MyGameManager.Instance.achievement_gunloader_gonderildi = true;
                MyGameManager.Instance.googlePlayServicesMotor.AchievementAc(AchievementTipleri.GunLoader);
            }

            // Without ProLoader six bullets are requested and unfired chambers count for nothing.
            // With it, only the empty chambers are requested and the chambered bullets are added
            // back to what the handler returns; two unfired chambers and a return of 4 give 6 to
            // load.
            int yeniKursunSayisi = silahSilindirKursunKapasitesi;
            int ateslenmemisAtislarinAdedi = 0;
            if(EverGreen.upgradeMotor.UpgradeObjesiSatinAlinmismi(UpgradeObjeTipleri.ProLoader))
            {
                foreach (Mermi mermiItem in mermiListesi)
                {
                    if (mermiItem.isFired == false)
                    {
                        ateslenmemisAtislarinAdedi++;
                    }
                }
                yeniKursunSayisi = silahSilindirKursunKapasitesi - ateslenmemisAtislarinAdedi;
            }
            
            int yuklenecekKursunAdedi = MyGameManager.Instance.myProgressBar.HandlerBulletToplamAdetDegisikligi(yeniKursunSayisi) + ateslenmemisAtislarinAdedi;

            
            // When nothing may be loaded, the chambers and the warning stay as they are.
            if (yuklenecekKursunAdedi > 0)
            {
                // kursunları ateşlenmiş olarak işaretle
                basarisizAtisAdedi = silahSilindirKursunKapasitesi - yuklenecekKursunAdedi;
                
                // Every chamber is first marked spent, so only the chambers loaded below end up
                // unfired.
                foreach (Mermi mermiItem in mermiListesi)
                {
                    mermiItem.isFired = true;
                    mermiItem.oyunObjesi.renderer.material.color = ateslenmisMermiRengi;
                }

                // Each step loads the chamber under the locator and turns one step, until
                // yuklenecekKursunAdedi runs out or six steps are done.
                for (int i = 0; i < silahSilindirKursunKapasitesi; i++)
                {
                    if (yuklenecekKursunAdedi > 0)
                    {
                        // The ray probes the locator along z; an iteration whose ray finds no
                        // chamber neither loads nor turns, so fewer chambers may be filled.
                        Ray ray = new Ray(mermiBulucuPozisyonu, Vector3.forward);
                        RaycastHit2D rayCastHit2D = Physics2D.GetRayIntersection(ray, 0.5f, mermiLayerCast);

                        if (rayCastHit2D)
                        {
                            foreach (Mermi mermiItem in mermiListesi)
                            {
                                if (mermiItem.oyunObjesi == rayCastHit2D.collider.gameObject)
                                {
                                    mermiItem.isFired = false;
                                    mermiItem.oyunObjesi.renderer.material.color = Color.white;

                                    silahSilindiriniBirTurDondur();

                                    yuklenecekKursunAdedi--;
                                    break;
                                }
                            }
                        }
                    }

                }

                audio.PlayOneShot(sound_reload);
                txt_reload_warning_goster = false;
            }
        }

        if (basarisizAtisAdedi > 0)
        {
            // Turns past the empty chambers so that the next click's pre-fire turn lands on the
            // first loaded one. With 3 loaded, if each ray finds a chamber, three turns during
            // loading plus two here leave the locator one step before that chamber.
            silahSilindiriniBirTurDondur(basarisizAtisAdedi - 1);
        }

        // Per-load counters restart on every call, including first load and reloads that loaded
        // nothing; the consecutive-hit count is kept.
        tekSarjorIleYapilanBasariliAtisAdedi = tekSarjorIleVurulanToplamObjeAdedi = 0;
    }

}
