/*
 * Draws an in-game HUD with Unity's immediate-mode GUI: a draining time bar, three life icons, a
 * bullet bar with a counter, the player score, and blinking messages for a new best score, the
 * loss reason and the high score. Awake turns scaled design offsets into rects stored by string
 * key, which OnGUI reads every frame. Awake then calls ResetAllData, which starts the GeriSayim
 * countdown coroutine. Other code changes the HUD state through the Handler methods and the public
 * flags, and GeriSayim reports a time-out to MyGameManager. Update stops every coroutine here on
 * each frame that EverGreen.isGameRunning is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProgressBar : MonoBehaviour
{

    /// <summary>
    /// Fraction of time left, from 1 (full) down to 0; it sets the time bar width and the displayed
    /// seconds.
    /// </summary>
    float progress = 1.0f;
    public Texture2D barFullDolu;
    public Texture2D barDolu;
    public Texture2D barBosTehlikeli;
    public Texture2D barBosArkaplan;
    public Texture2D barBosTehlikeliArkaplan;
    public Texture2D healthGrupArkaplanTasarimi;
    public Texture2D bulletGrupArkaplanTasarimi;
    public Texture2D ikon_can;
    public Texture2D ikon_can_basariz;
    public Texture2D txt_new_best_score_uyarisi;

    public Font bullet_counter_font;
                    
    /// <summary>
    /// Lives lost, kept between 0 and 3 by HandlerCanGosterimDegisikligi; that many life icons are
    /// drawn as failed.
    /// </summary>
    int kac_defa_basarisiz_oldu;

    /// <summary>
    /// Coins revealed one by one at game end and hidden again by ResetAllData.
    /// </summary>
    public List<GameObject> coinList = new List<GameObject>();
    public bool running = true;

    /// <summary>
    /// Seconds shown for a full bar; the counter prints progress times this value.
    /// </summary>
    int toplam_oyun_suresi = 1 * 59;
    public int Toplam_Oyun_Suresi { get { return toplam_oyun_suresi; } set { toplam_oyun_suresi = value; } }

    /// <summary>
    /// Full bullet count; bullets reset to it, and the bullet bar's fill is the remaining count
    /// divided by it.
    /// </summary>
    int toplam_kursun_sayisi = 1 * 59;
    public int Toplam_Kursun_Sayisi { get { return toplam_kursun_sayisi; } set { toplam_kursun_sayisi = value; } }

    int secs;
    /// <summary>
    /// Countdown ticks per second; it also converts HandlerZamanDegisikligi units into seconds.
    /// </summary>
    int hassasiyet_katsayisi;
    float progress_tick_per_second;

    /// <summary>
    /// Current blink phase toggled by YanipSon; OnGUI reads it to alternate textures.
    /// </summary>
    bool yanipSonDurumu = true;
    /// <summary>
    /// True while a YanipSon loop runs, so OnGUI's call on every frame keeps at most one loop
    /// going.
    /// </summary>
    bool yanipSonDurumuAktif = false; 

    /// <summary>
    /// Time thresholds are fractions of progress, while the bullet thresholds below are absolute
    /// bullet counts.
    /// </summary>
    float threshold_zaman_cok_var = 0.75f;
    float threshold_zaman_az_kalmis = 0.25f;
    float threshold_zaman_az_kalmis_kritik = 0.13f;


    float threshold_bullet_cok_var = 36;
    float threshold_bullet_az_kalmis = 21;
    float threshold_bullet_az_kalmis_kritik = 13;

    /// <summary>
    /// Scale factor applied to every design-pixel offset, size and font size below, so the whole
    /// layout scales with it.
    /// </summary>
    float resim_kucultme_katsayisi;

    Vector2 health_grup_baslangic_pozisyonu;
    Vector2 health_grup_arkaplan_size;

    Vector2 health_bar_baslangic_pozisyonu;
    Vector2 health_bar_size;
    Vector2 health_bar_zaman_baslangic_pozisyonu;


    Vector2 ikon_can_pozisyonu;
    Vector2 ikon_can_size;
    float ikon_can_oteleme_uzakligi;

    public float bullet_kalan_adet;
    Vector2 bullet_grup_baslangic_pozisyonu;
    Vector2 bullet_grup_arkaplan_size;

    Vector2 bullet_bar_baslangic_pozisyonu;
    Vector2 bullet_bar_size;
    Vector2 bullet_counter_baslangic_pozisyonu;
    GUIStyle bullet_counter_style;
    GUIStyle bullet_counter_background_style;

    GUIStyle player_score_style;
    GUIStyle player_score_background_style;

    Vector2 playerScore_baslangic_pozisyonu;

    public Vector2 txt_new_best_score_uyarisi_baslangic_pozisyonu;

    /// <summary>
    /// Rects computed once in Awake and read by key in OnGUI; a mistyped key throws
    /// KeyNotFoundException at draw time.
    /// </summary>
    Dictionary<string, Rect> guiRects = new Dictionary<string, Rect>();

    public bool txt_new_best_score_uyarisi_cikart_durumu = false;

    public Vector2 txt_new_best_score_buyuklugu;

    public bool txt_kaybetme_aciklamasi_goster;
    Vector2 txt_kaybetme_aciklamasi_baslangic_pozisyonu;

    public bool txt_high_score_goster;
    Vector2 txt_high_score_baslangic_pozisyonu;

    GUIStyle kaybetme_aciklamasi_style;
    GUIStyle kaybetme_aciklamasi_background_style;

    GUIStyle high_score_style;
    GUIStyle high_score_background_style;

    int font_genisligi = 16;

    /// <summary>
    /// Loss message drawn while txt_kaybetme_aciklamasi_goster is set; kaybetmeSebebiniEkranaBas
    /// replaces it.
    /// </summary>
    string txt_kaybetme_sebebi = "Don't shoot EXPLOSIVES!";

    public GameObject oyunSonuAltinKazancRaporu;

    void Awake()
    {
        hassasiyet_katsayisi = 10;
        double defaultRunCyclesInOneSecond = 60;
        double fps = 1;
        // Worked: (1 * 60 / 60) / (60 * 10) = 1/600 per tick. GeriSayim ticks every 0.1 s, so the
        // bar loses 1/60 per second and empties in about 60 s.
        progress_tick_per_second = (float)(fps * defaultRunCyclesInOneSecond / 60f) / ((float)defaultRunCyclesInOneSecond * hassasiyet_katsayisi);

        resim_kucultme_katsayisi = EverGreen.resim_kucultme_katsayisi;


        health_grup_baslangic_pozisyonu = new Vector2(5, 5);
        health_grup_arkaplan_size = new Vector2(healthGrupArkaplanTasarimi.width * resim_kucultme_katsayisi, healthGrupArkaplanTasarimi.height * resim_kucultme_katsayisi);

        health_bar_baslangic_pozisyonu = new Vector2(health_grup_baslangic_pozisyonu.x + 95 * resim_kucultme_katsayisi, health_grup_baslangic_pozisyonu.y + 43 * resim_kucultme_katsayisi);
        health_bar_size = new Vector2(93 * resim_kucultme_katsayisi, 18 * resim_kucultme_katsayisi);
        health_bar_zaman_baslangic_pozisyonu = new Vector2(health_grup_baslangic_pozisyonu.x + 28 * resim_kucultme_katsayisi, health_grup_baslangic_pozisyonu.y + 50 * resim_kucultme_katsayisi);

        ikon_can_pozisyonu = health_grup_baslangic_pozisyonu + new Vector2(96 * resim_kucultme_katsayisi, 70 * resim_kucultme_katsayisi);
        ikon_can_size = new Vector2(ikon_can.width * resim_kucultme_katsayisi * 1.3f, ikon_can.height * resim_kucultme_katsayisi * 1.3f);
        ikon_can_oteleme_uzakligi = ikon_can.width * resim_kucultme_katsayisi * 1.2f;

        bullet_grup_arkaplan_size = new Vector2(bulletGrupArkaplanTasarimi.width * resim_kucultme_katsayisi, bulletGrupArkaplanTasarimi.height * resim_kucultme_katsayisi);
        // The bullet group is right-aligned with a 5 px margin, using the screen width at the
        // moment Awake runs.
        bullet_grup_baslangic_pozisyonu = new Vector2(Screen.width - bullet_grup_arkaplan_size.x - 5, 5);
        bullet_bar_baslangic_pozisyonu = new Vector2(bullet_grup_baslangic_pozisyonu.x + 48 * resim_kucultme_katsayisi, bullet_grup_baslangic_pozisyonu.y + 43 * resim_kucultme_katsayisi);
        bullet_bar_size = health_bar_size;
        bullet_counter_baslangic_pozisyonu = bullet_grup_baslangic_pozisyonu + new Vector2(166 * resim_kucultme_katsayisi, 50 * resim_kucultme_katsayisi);

        // Each text is drawn twice: first in a background style offset by one or two pixels, then
        // in the foreground style, which gives a shadow.
        bullet_counter_style = new GUIStyle();
        bullet_counter_style.font = bullet_counter_font;
        bullet_counter_style.fontSize = (int)(46 * resim_kucultme_katsayisi);
        bullet_counter_style.normal.textColor = Color.white;
        bullet_counter_style.alignment = TextAnchor.MiddleLeft;

        bullet_counter_background_style = new GUIStyle();
        bullet_counter_background_style.font = bullet_counter_font;
        bullet_counter_background_style.fontSize = (int)(46 * resim_kucultme_katsayisi);
        bullet_counter_background_style.normal.textColor = Color.black;
        bullet_counter_background_style.alignment = TextAnchor.MiddleLeft;

        // The score is centred horizontally on half of MyGameManager's ekran_genisligi, not on
        // Screen.width.
        playerScore_baslangic_pozisyonu = new Vector2(MyGameManager.Instance.ekran_genisligi.x / 2, 100 * resim_kucultme_katsayisi);
        player_score_style = new GUIStyle();
        player_score_style.font = bullet_counter_font;
        player_score_style.fontSize = (int)(60 * resim_kucultme_katsayisi);
        player_score_style.normal.textColor = Color.white;
        player_score_style.alignment = TextAnchor.MiddleCenter;

        player_score_background_style = new GUIStyle();
        player_score_background_style.font = bullet_counter_font;
        player_score_background_style.fontSize = (int)(64 * resim_kucultme_katsayisi);
        player_score_background_style.normal.textColor = Color.black;
        player_score_background_style.alignment = TextAnchor.MiddleCenter;

        txt_new_best_score_buyuklugu = new Vector2(232 * resim_kucultme_katsayisi, 26 * resim_kucultme_katsayisi);

        // Centres the new-best-score image under the score, shifted right by 10 scaled pixels.
        txt_new_best_score_uyarisi_baslangic_pozisyonu = new Vector2(10 * resim_kucultme_katsayisi + MyGameManager.Instance.ekran_genisligi.x / 2 - txt_new_best_score_buyuklugu.x / 2, playerScore_baslangic_pozisyonu.y + 36 * resim_kucultme_katsayisi);

        high_score_style = new GUIStyle();
        high_score_style.font = bullet_counter_font;
        high_score_style.fontSize = (int)(36 * resim_kucultme_katsayisi);
        high_score_style.normal.textColor = Color.yellow;
        high_score_style.alignment = TextAnchor.MiddleCenter;

        high_score_background_style = new GUIStyle();
        high_score_background_style.font = bullet_counter_font;
        high_score_background_style.fontSize = (int)(36 * resim_kucultme_katsayisi);
        high_score_background_style.normal.textColor = Color.black;
        high_score_background_style.alignment = TextAnchor.MiddleCenter;

        kaybetme_aciklamasi_style = new GUIStyle();
        kaybetme_aciklamasi_style.font = bullet_counter_font;
        kaybetme_aciklamasi_style.fontSize = (int)(36 * resim_kucultme_katsayisi);
        kaybetme_aciklamasi_style.normal.textColor = Color.red;
        kaybetme_aciklamasi_style.alignment = TextAnchor.MiddleCenter;

        kaybetme_aciklamasi_background_style = new GUIStyle();
        kaybetme_aciklamasi_background_style.font = bullet_counter_font;
        kaybetme_aciklamasi_background_style.fontSize = (int)(36 * resim_kucultme_katsayisi);
        kaybetme_aciklamasi_background_style.normal.textColor = Color.white;
        kaybetme_aciklamasi_background_style.alignment = TextAnchor.MiddleCenter;

        txt_high_score_baslangic_pozisyonu = new Vector2(MyGameManager.Instance.ekran_genisligi.x / 2, txt_new_best_score_uyarisi_baslangic_pozisyonu.y + high_score_style.fontSize * resim_kucultme_katsayisi);
        txt_kaybetme_aciklamasi_baslangic_pozisyonu = new Vector2(MyGameManager.Instance.ekran_genisligi.x / 2, 36 + txt_new_best_score_uyarisi_baslangic_pozisyonu.y + kaybetme_aciklamasi_style.fontSize * resim_kucultme_katsayisi);

        // ------------------------------------------------------------------------------------------------------------------------
        guiRects.Add("health_bar_baslangic_pozisyonu", new Rect(health_bar_baslangic_pozisyonu.x, health_bar_baslangic_pozisyonu.y, health_bar_size.x, health_bar_size.y));
        // The "_size" entries start at 0,0 because they are drawn inside a GUI group whose origin
        // is already the bar position.
        guiRects.Add("health_bar_size", new Rect(0, 0, health_bar_size.x, health_bar_size.y));

        guiRects.Add("health_grup_baslangic_pozisyonu", new Rect(health_grup_baslangic_pozisyonu.x, health_grup_baslangic_pozisyonu.y, health_grup_arkaplan_size.x, health_grup_arkaplan_size.y));

        // Three life icons spaced by ikon_can_oteleme_uzakligi; OnGUI builds these keys from
        // "ikon_can_pozisyonu_" plus 0 to 2.
        guiRects.Add("ikon_can_pozisyonu_0", new Rect(ikon_can_pozisyonu.x + 0 * ikon_can_oteleme_uzakligi, ikon_can_pozisyonu.y, ikon_can_size.x, ikon_can_size.y));
        guiRects.Add("ikon_can_pozisyonu_1", new Rect(ikon_can_pozisyonu.x + 1 * ikon_can_oteleme_uzakligi, ikon_can_pozisyonu.y, ikon_can_size.x, ikon_can_size.y));
        guiRects.Add("ikon_can_pozisyonu_2", new Rect(ikon_can_pozisyonu.x + 2 * ikon_can_oteleme_uzakligi, ikon_can_pozisyonu.y, ikon_can_size.x, ikon_can_size.y));

        guiRects.Add("bullet_grup_baslangic_pozisyonu", new Rect(bullet_grup_baslangic_pozisyonu.x, bullet_grup_baslangic_pozisyonu.y, bullet_grup_arkaplan_size.x, bullet_grup_arkaplan_size.y));
        guiRects.Add("bullet_bar_baslangic_pozisyonu", new Rect(bullet_bar_baslangic_pozisyonu.x, bullet_bar_baslangic_pozisyonu.y, bullet_bar_size.x, bullet_bar_size.y));
        guiRects.Add("bullet_bar_size", new Rect(0, 0, bullet_bar_size.x, bullet_bar_size.y));

        // Text rects have zero size, so only their position and the style's alignment place the
        // text; each background copy sits one or two pixels away from its foreground.
        guiRects.Add("bullet_counter_background", new Rect(bullet_counter_baslangic_pozisyonu.x + 1, bullet_counter_baslangic_pozisyonu.y + 2, 0, 0));
        guiRects.Add("bullet_counter", new Rect(bullet_counter_baslangic_pozisyonu.x, bullet_counter_baslangic_pozisyonu.y, 0, 0));

        guiRects.Add("zaman_counter_background", new Rect(health_bar_zaman_baslangic_pozisyonu.x + 1, health_bar_zaman_baslangic_pozisyonu.y + 2, 0, 0));
        guiRects.Add("zaman_counter", new Rect(health_bar_zaman_baslangic_pozisyonu.x, health_bar_zaman_baslangic_pozisyonu.y, 0, 0));

        guiRects.Add("player_score_background", new Rect(playerScore_baslangic_pozisyonu.x + 1, playerScore_baslangic_pozisyonu.y + 1, 0, 0));
        guiRects.Add("player_score", new Rect(playerScore_baslangic_pozisyonu.x, playerScore_baslangic_pozisyonu.y, 0, 0));

        guiRects.Add("txt_new_best_score_uyarisi_cikart", new Rect(txt_new_best_score_uyarisi_baslangic_pozisyonu.x, txt_new_best_score_uyarisi_baslangic_pozisyonu.y, txt_new_best_score_buyuklugu.x, txt_new_best_score_buyuklugu.y));
        guiRects.Add("txt_kaybetme_aciklamasi", new Rect(txt_kaybetme_aciklamasi_baslangic_pozisyonu.x, txt_kaybetme_aciklamasi_baslangic_pozisyonu.y, 0, 0));
        guiRects.Add("txt_high_score_goster_background", new Rect(txt_high_score_baslangic_pozisyonu.x + 2, txt_high_score_baslangic_pozisyonu.y + 2, 0, 0));
        guiRects.Add("txt_high_score_goster", new Rect(txt_high_score_baslangic_pozisyonu.x, txt_high_score_baslangic_pozisyonu.y, 0, 0));

        // ------------------------------------------------------------------------------------------------------------------------
        
        ResetAllData();
    }

    /// <summary>
    /// Changes only the foreground score colour; ResetAllData sets it back to white.
    /// </summary>
    public void playerScoreYaziRengiDegistir(Color color)
    {
        player_score_style.normal.textColor = color;
    }

    void OnGUI()
    {
        //draw the background:
        GUI.BeginGroup(guiRects["health_bar_baslangic_pozisyonu"]);
        // Below the critical fraction of 0.13, the background alternates between the danger and
        // normal textures with the blink phase.
        if (progress < threshold_zaman_az_kalmis_kritik && progress > 0)
        {
            // Called on every frame while the time is critical; YanipSon returns at once if a loop
            // is already running.
            StartCoroutine(YanipSon());

            if (yanipSonDurumu) GUI.DrawTexture(guiRects["health_bar_size"], barBosTehlikeliArkaplan);
            else GUI.DrawTexture(guiRects["health_bar_size"], barBosArkaplan);
        }
        else
        {
            GUI.DrawTexture(guiRects["health_bar_size"], barBosArkaplan);
        }
            
        //adjust the crop area to match our progress:
        GUI.BeginGroup(new Rect(0, 0, health_bar_size.x * progress, health_bar_size.y));
            // The enclosing group is progress times the bar width and clips the fill, so the bar
            // empties from the right. The fill texture is danger below 0.25, full at 0.75 or more,
            // and normal otherwise.
            if (progress < threshold_zaman_az_kalmis && progress > 0)
            {
                GUI.DrawTexture(guiRects["health_bar_size"], barBosTehlikeli);
            }
            else if (progress >= threshold_zaman_cok_var && progress > 0)
            {
                GUI.DrawTexture(guiRects["health_bar_size"], barFullDolu);
            }
            else
            {
                GUI.DrawTexture(guiRects["health_bar_size"], barDolu);
            }
        GUI.EndGroup ();
        GUI.EndGroup();

        GUI.DrawTexture(guiRects["health_grup_baslangic_pozisyonu"], healthGrupArkaplanTasarimi);

        // Copy of the lost-life count used up from the left, so 2 lost lives mark icons 0 and 1 as
        // failed and leave icon 2 normal.
        int kac_defa_basarisiz_oldu_kalan = kac_defa_basarisiz_oldu;
        Texture2D tempTexture;
        for (int i = 0; i < 3; i++)
        {
            if (kac_defa_basarisiz_oldu_kalan > 0)
            {
                tempTexture = ikon_can_basariz;
                kac_defa_basarisiz_oldu_kalan--;
            }
            else
            {
                tempTexture = ikon_can; 
            }

            GUI.DrawTexture(guiRects["ikon_can_pozisyonu_" + i.ToString()], tempTexture);
        }

        // ----------------------------------------------------------
        GUI.BeginGroup(guiRects["bullet_bar_baslangic_pozisyonu"]);
        // Bullets are critical below 13; the blink phase picks the two textures in the opposite
        // order to the time bar.
        if (bullet_kalan_adet < threshold_bullet_az_kalmis_kritik && bullet_kalan_adet > 0)
        {
            StartCoroutine(YanipSon());

            if (yanipSonDurumu) tempTexture = barBosArkaplan;
            else tempTexture = barBosTehlikeliArkaplan;
        }
        else
        {
            tempTexture = barBosArkaplan;
        }
        GUI.DrawTexture(guiRects["bullet_bar_size"], tempTexture);

        GUI.BeginGroup(guiRects["bullet_bar_size"]);
            // The fill texture depends on the absolute count: under 21 danger, over 36 full,
            // otherwise normal.
            if(bullet_kalan_adet < threshold_bullet_az_kalmis) tempTexture = barBosTehlikeli;
            else if(bullet_kalan_adet > threshold_bullet_cok_var) tempTexture = barFullDolu;
            else tempTexture = barDolu;

            // The full-width fill is shifted right by the spent fraction and clipped by the group,
            // so the bar empties from the left. With 30 of 59 left, it shifts by about 49 percent.
            // The division is floating-point because bullet_kalan_adet is a float.
            GUI.DrawTexture(new Rect(bullet_bar_size.x * (1 - (bullet_kalan_adet / Toplam_Kursun_Sayisi)), 0, bullet_bar_size.x, bullet_bar_size.y), tempTexture);
        GUI.EndGroup();
        GUI.EndGroup();

        // Drawn after the bars so the frame lies on top of them, as GUI draws in call order.
        GUI.DrawTexture(guiRects["bullet_grup_baslangic_pozisyonu"], bulletGrupArkaplanTasarimi);

        // text background
        GUI.Label(guiRects["bullet_counter_background"], bullet_kalan_adet.ToString("00"), bullet_counter_background_style);
        GUI.Label(guiRects["bullet_counter"], bullet_kalan_adet.ToString("00"), bullet_counter_style);

        // Seconds left; progress 0.25 with 59 total gives 14.75, printed as "15".
        GUI.Label(guiRects["zaman_counter_background"], (progress * toplam_oyun_suresi).ToString("00"), bullet_counter_background_style);
        GUI.Label(guiRects["zaman_counter"], (progress * toplam_oyun_suresi).ToString("00"), bullet_counter_style);

        GUI.Label(guiRects["player_score_background"], MyGameManager.Instance.playerScore.ToString(), player_score_background_style);
        GUI.Label(guiRects["player_score"], MyGameManager.Instance.playerScore.ToString(), player_score_style);
        if (txt_new_best_score_uyarisi_cikart_durumu)
        {
            GUI.Label(guiRects["txt_new_best_score_uyarisi_cikart"], txt_new_best_score_uyarisi, bullet_counter_style);
        }

        if (txt_kaybetme_aciklamasi_goster)
        {
            // Hundredths within the current second; the message shows for 0.7 s of each second and
            // hides for 0.3 s.
            float salise = Mathf.FloorToInt(Time.time * 100) % 100;
            if (salise < 70)
            {
                GUI.Label(guiRects["txt_kaybetme_aciklamasi"], txt_kaybetme_sebebi, kaybetme_aciklamasi_style);
            }
        }

        if(txt_high_score_goster)
        {
            GUI.Label(guiRects["txt_high_score_goster_background"], "best: " + MyGameManager.Instance.MySavedStats.HighScore.ToString(), high_score_background_style);
            GUI.Label(guiRects["txt_high_score_goster"], "best: " + MyGameManager.Instance.MySavedStats.HighScore.ToString(), high_score_style);
        }
    }

    IEnumerator YanipSon()
    {
        // A second instance exits immediately, so only one loop toggles the phase.
        if (yanipSonDurumuAktif) yield break;

        yanipSonDurumuAktif = true;

        bool runnow = true;
        while (runnow)
        {
            // Stops when both time and bullets are above their critical levels, or when time is
            // almost gone; && binds tighter than ||.
            if (progress > threshold_zaman_az_kalmis_kritik && bullet_kalan_adet > threshold_bullet_az_kalmis_kritik || progress <= 0.01)
            {
                runnow = false;
                break;
            }

            yanipSonDurumu = false;
            yield return new WaitForSeconds(0.25f);

            yanipSonDurumu = true;
            yield return new WaitForSeconds(0.25f);
        }

        // Not reached if StopAllCoroutines ends the loop, which is why ResetAllData clears this
        // flag itself.
        yanipSonDurumuAktif = false;
    }

    /// <summary>
    /// Needs coinList to hold at least toplam_altin_adedi entries. After a 0.5 s delay, the first
    /// kazanilan_altin_adedi coins are shown white with an extra bonus sound and the rest are
    /// tinted, each 0.5 s apart.
    /// </summary>
    public IEnumerator OyunSonuAltinKazanclariniGoster(int toplam_altin_adedi = 3, int kazanilan_altin_adedi = 0)
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < toplam_altin_adedi; i++)
        {
            // Unity's bool conversion makes this false for null or destroyed objects, so those
            // coins are skipped but still take their 0.5 s slot.
            if (coinList[i])
            {
                if (kazanilan_altin_adedi > i)
                {
                    EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_oyunsonu_credits_sesi);
                    yield return new WaitForSeconds(0.25f);
                    EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_shot_bonusobje);

                    coinList[i].renderer.material.color = Color.white;
                }
                else
                {
                    EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_oyunsonu_credits_sesi);
                    coinList[i].renderer.material.color = EverGreen.barrelMotor.ateslenmisMermiRengi;
                }

                coinList[i].SetActive(true);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Waits 0.5 s, then takes one tick off progress every 0.1 s until running is cleared or time
    /// runs out.
    /// </summary>
    IEnumerator GeriSayim()
    {
        yield return new WaitForSeconds(0.5f);

        while (running)
        {
            progress -= progress_tick_per_second;

            // The countdown ends only when progress goes below 0, so after HandlerZamanDegisikligi
            // clamps it to 0, one more tick is needed to fail.
            if(progress < 0) // kaybetmis
            {
                running = false;
                MyGameManager.Instance.GameFailed(GameFailTypes.OutOfTime);
                break;
            }

            // Counts ticks, not seconds.
            secs++;

            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// Shows the warning on even steps and hides it on odd ones, 0.25 s apart: five flashes over
    /// 2.5 s, ending hidden. It stops early, hidden, once the game stops running.
    /// </summary>
    public IEnumerator oyunIcindeYeniBestScoreUyarisiCikart()
    {
        for (int i = 0; i < 10; i++)
        {
            if (!EverGreen.isGameRunning)
            {
                txt_new_best_score_uyarisi_cikart_durumu = false;
                break;
            }

            if (i % 2 == 0)
            {
                txt_new_best_score_uyarisi_cikart_durumu = true;
            }
            else
            {
                txt_new_best_score_uyarisi_cikart_durumu = false;
            }

            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Awake calls this after all styles exist, since it writes player_score_style.
    /// </summary>
    public void ResetAllData()
    {
        // Every entry must be non-null here, or SetActive throws.
        foreach (var item in coinList)
        {
            item.SetActive(false);
        }

        progress = 1;
        kac_defa_basarisiz_oldu = 0;
        bullet_kalan_adet = Toplam_Kursun_Sayisi;

            player_score_style.normal.textColor = Color.white;
        
        // Stops the countdown, blinking and message coroutines. A stopped YanipSon never clears
        // its flag, so the next line must reset it, or blinking could not start again.
        StopAllCoroutines();
        yanipSonDurumuAktif = false;

        txt_new_best_score_uyarisi_cikart_durumu = false;
        txt_high_score_goster = false;
        txt_kaybetme_aciklamasi_goster = false;

        running = true;
        // Starts a fresh countdown; running must already be true, or GeriSayim's loop would exit
        // at once.
        StartCoroutine(GeriSayim());
    }

    public void HandlerCanGosterimDegisikligi(int degisim = 0)
    {
        if (degisim != 0)
        {
            // Clamped to three to match the three life icons; a change of zero is ignored.
            kac_defa_basarisiz_oldu = Mathf.Clamp(kac_defa_basarisiz_oldu + degisim, 0, 3);
        }
    }

    public void HandlerZamanDegisikligi(float degisim = 0)
    {
        if (degisim != 0)
        {
            // Each unit of degisim is one second: one tick times 10 is 1/60 of the bar, so +5 adds
            // 5/60, clamped to 0..1.
            progress = Mathf.Clamp(progress + degisim * (progress_tick_per_second * hassasiyet_katsayisi), 0, 1f);
        }
    }

    public int HandlerBulletToplamAdetDegisikligi(int degisim = 0)
    {
        // Never removes more than remain: with 5 left, a request of 8 removes 5 and returns 5. A
        // negative degisim adds bullets, clamped to the full count; the returned value is the
        // change before that clamp.
        int gerceklestirilecekDegisim = Mathf.Min((int)bullet_kalan_adet, degisim);

        if (gerceklestirilecekDegisim != 0)
        {
            bullet_kalan_adet = Mathf.Clamp(bullet_kalan_adet - gerceklestirilecekDegisim, 0, Toplam_Kursun_Sayisi);
        }

        return gerceklestirilecekDegisim;
    }

    /// <summary>
    /// Only sets the text; txt_kaybetme_aciklamasi_goster decides whether OnGUI draws it.
    /// </summary>
    public void kaybetmeSebebiniEkranaBas(GameFailTypes failtype)
    {
        switch (failtype)
        {
            case GameFailTypes.Standart:
                txt_kaybetme_sebebi = "MISSED TOO MUCH!";
                break;
            case GameFailTypes.OutOfTime:
                txt_kaybetme_sebebi = "OUT OF TIME!";
                break;
            case GameFailTypes.OutOfBullet:
                txt_kaybetme_sebebi = "OUT OF BULLETS!";
                break;
            case GameFailTypes.PatlayiciVurulmus:
                txt_kaybetme_sebebi = "DON'T SHOOT EXPLOSIVES!";
                break;
            // Any other fail type gets a generic message.
            default:
                txt_kaybetme_sebebi = "YOU FAILED!";
                break;
        }
    }
    void Update()
    {
        // Stops every coroutine on this component, including the countdown and the coin reveal, on
        // each frame the game is not running; yanipSonDurumuAktif then stays set until
        // ResetAllData.
        if (!EverGreen.isGameRunning)
            StopAllCoroutines();
    }
}
