/*
 * Drives the game's on-screen menu. It places sprite buttons along the bottom corners of an
 * orthographic camera view and turns button presses passed to AksiyonAl into play, pause, replay
 * and panel changes. OnGUI then draws the settings, upgrade, friend-score and quit panels each
 * frame. Which panels are visible is held in bool flags: the action methods set them,
 * ekraniTemizle clears them, and OnGUI and Update read them. Pausing and resuming work through the
 * shared EverGreen flags, the background music source and Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuButtonManager : MonoBehaviour {

	public GameObject btn_replay;
	public GameObject btn_play;
	public GameObject btn_pause;
	public GameObject btn_upgrade;
	public GameObject btn_upgrade_aktif;
	public GameObject btn_info;
	public GameObject btn_settings;
	public GameObject btn_main_link;
	public GameObject mesaj_arka_plan;
	public Texture2D arka_plan_resmi;
	public GameObject arka_plan_resim_objesi;
	public Vector3 arka_plan_resmi_posizyonu;
	public Vector2 arka_plan_resmi_size;
	public GameObject aktif_info_sayfasi;
	public GameObject pg_main;
	public GameObject pg_shootinfo;
	public GameObject pg_comboshots;

	/// <summary>
	/// The fields on this line, ekran_katsayisi and rect_upgrade are only declared here and are
	/// never read or assigned in this class.
	/// </summary>
	private Vector2 btn_play_size;
	private float ekran_katsayisi;

	/// <summary>
	/// Panel flags. aktifAcikPencereVarmi reports these together with show_friend_scores and
	/// scroll_view_infoalanlari_show, and ekraniTemizle resets all of them to false.
	/// </summary>
	private bool slider_music_show = false;
	private bool scroll_view_upgrade_show = false;
	
	public GUISkin my_slider_skin;
	
	private Vector2 slider_baslangic_noktasi;
	
	private GUIStyle slider_text_style;
	private GUIStyle title_text_style;
	public Font slider_font;

	public Texture2D img_up1;
	public Texture2D img_up2;
	public Texture2D img_up3;
	public Texture2D img_up4;
	
	public Texture2D img_close;
	
	private Rect[] rect_upgrade;
	
	/// <summary>
	/// Public so code outside this class can read it, but only aksiyonFacebookScoreboardGoster sets
	/// it true, and ekraniTemizle and Awake clear it.
	/// </summary>
	public bool show_friend_scores = false;
	
	public Texture2D img_btn_satinal;
	public Texture2D img_btn_satin_alinmis;
	public Texture2D img_btn_kredi_yetersiz;
	
	public Texture2D img_upgrade_objesi_proloader;
	public Texture2D img_upgrade_objesi_timeshifter;
	public Texture2D img_upgrade_objesi_doublebelt;
	public Texture2D img_upgrade_objesi_freeplay;

	
	bool scroll_view_infoalanlari_show = false;
  
	/// <summary>
	/// Tint given to the sprite of the menu button whose panel is open; ekraniTemizle puts every
	/// button back to white.
	/// </summary>
	private Color32 aktif_menu_item_rengi = Color.gray;
	
	/// <summary>
	/// While true, OnGUI draws the quit window and pauses the game every GUI pass, and AksiyonAl
	/// ignores all button presses.
	/// </summary>
	public bool model_window_show = false;

	/// <summary>
	/// quit_confirmed switches the quit window from its two buttons to the farewell text; quit_now
	/// makes Update call Application.Quit. The coroutine sets the two flags one second apart.
	/// </summary>
	private bool quit_confirmed;
	private bool quit_now;
	private int quitmenu_font_size_large;
	private int quitmenu_font_size_small;

	/// <summary>
	/// All OnGUI layout rectangles, keyed by name and filled once in Start. Dictionary.Add throws
	/// on a repeated key, so Start must run only once per instance.
	/// </summary>
	private Dictionary<string, Rect> guiRects = new Dictionary<string,Rect>();

	/// <summary>
	/// Name of the last action taken; "bos" means none. AksiyonAl compares each new action with it
	/// to toggle a panel closed.
	/// </summary>
	public string aktif_aksiyon = "bos" ;
	
	/// <summary>
	/// Scroll offsets handed to GUI.BeginScrollView and read back from it each frame; Update also
	/// changes scrollPosition.y from touch drags.
	/// </summary>
	public Vector2 scrollPosition = Vector2.zero;
	public Vector2 scrollPositionFacebookScoreBoard = Vector2.zero;
	
	/// <summary>
	/// Set on every GUI pass while the settings panel is open, so Update pushes the slider values
	/// to the audio sources on the frame after they move.
	/// </summary>
	private bool ses_seviyeleri_degisti = false;
	


	/// <summary>
	/// Clears the friend-score panel on load, whatever value the inspector holds.
	/// </summary>
	void Awake () {
		show_friend_scores=false;
	}
	
	void Start () {
		
		// Must come before the guiRects entries below, because it sets arka_plan_resmi_size and
		// arka_plan_resmi_posizyonu, which those rectangles read.
		pozisyonlariAyarla();
		
		// Anchor of the panels, 160 pixels to the left of screen centre and 160 scaled units down;
		// most panel rectangles are offsets from it.
		slider_baslangic_noktasi = new Vector2(Screen.width/2-160, 160 * EverGreen.resim_kucultme_katsayisi );
		
		
		slider_text_style = new GUIStyle();
		slider_text_style.font = slider_font;
		slider_text_style.fontSize = (int)(36 * EverGreen.resim_kucultme_katsayisi);
		slider_text_style.normal.textColor = Color.gray;
		slider_text_style.alignment =  TextAnchor.MiddleLeft;
		
		title_text_style = new GUIStyle();
		title_text_style.font = slider_font;
		title_text_style.fontSize = (int)(42 * EverGreen.resim_kucultme_katsayisi);
		title_text_style.normal.textColor = Color.black;
		title_text_style.alignment =  TextAnchor.MiddleLeft;
		
		
		guiRects.Add("arka_plan_resmi", new Rect(arka_plan_resmi_posizyonu.x , arka_plan_resmi_posizyonu.y , arka_plan_resmi_size.x , arka_plan_resmi_size.y )  );
		
		guiRects.Add("slider_baslangic_noktasi", new Rect(slider_baslangic_noktasi.x , slider_baslangic_noktasi.y , 500 , 300)  );
		
		// A zero width is given for the title labels. With the GUIStyle built above, which has no
		// clipping set, the text still draws past that width.
		guiRects.Add("txt_settings", new Rect(0 ,  0 , 0 , title_text_style.fontSize)  );
		
		// These four rectangles are relative to the "slider_baslangic_noktasi" group, which OnGUI
		// opens with BeginGroup, so their x of 0 is the group's left edge.
		guiRects.Add("txt_music", 			new Rect(0 ,  80 * EverGreen.resim_kucultme_katsayisi , 200 , slider_text_style.fontSize)  );
		guiRects.Add("slider_music", 		new Rect(0 ,  80 * EverGreen.resim_kucultme_katsayisi + 1.1f * slider_text_style.fontSize , 285 , 34)  );
		
		guiRects.Add("txt_sound", 			new Rect(0 ,  90 * EverGreen.resim_kucultme_katsayisi + 80 , 240 , slider_text_style.fontSize)  );
		guiRects.Add("slider_sound", 		new Rect(0 ,  90 * EverGreen.resim_kucultme_katsayisi + 80 + 1.1f * slider_text_style.fontSize , 285 , 34)  );
		
		guiRects.Add("txt_friendscoreboard", 			new Rect(slider_baslangic_noktasi.x + 24 , slider_baslangic_noktasi.y , 0 , title_text_style.fontSize)  );
		guiRects.Add("btn_close", 			new Rect(slider_baslangic_noktasi.x - 16 , slider_baslangic_noktasi.y - 10 , 32 , 32)  );
		
		guiRects.Add("txt_upgrade", 		new Rect(slider_baslangic_noktasi.x  , slider_baslangic_noktasi.y , 0 , title_text_style.fontSize)  );

		guiRects.Add("txt_total_credits", 			new Rect(slider_baslangic_noktasi.x , arka_plan_resmi_size.y + title_text_style.fontSize * 2 , 0 , title_text_style.fontSize)  );
		
		// The upgrade list is 100 pixels shorter than the background panel; its scrolled content
		// is a fixed 420 high, so with a panel of 520 or more the list does not scroll.
		float scroll_view_height = arka_plan_resmi_size.y - 100;
		guiRects.Add("slider_upgrades", 	new Rect(slider_baslangic_noktasi.x , 40 + slider_baslangic_noktasi.y , 310 , scroll_view_height)  );

		guiRects.Add("slider_upgrade_scroll_edilen_alan_boyutlari",	new Rect(0, 0, 200, 420));

		// Upgrade rows sit 100 apart inside the scroll content: each row is a 300 x 82 background
		// with its picture on top, plus a button slot 54 below the row top. The installed badge is
		// narrower and starts further right than the buy or no-credit slot.
		guiRects.Add("rect_upgrade_timeshifter_bg",				new Rect(0,   0,   300, 82));
		guiRects.Add("rect_upgrade_timeshifter",				new Rect(0,    0 ,   300, 82));
		guiRects.Add("rect_upgrade_timeshifter_btn_installed",	new Rect(206,  54 , 81,  21));
		guiRects.Add("rect_upgrade_timeshifter_btn_nocredits",	new Rect(156,  54 , 133,  21));
		guiRects.Add("rect_upgrade_timeshifter_btn_satinal",	new Rect(156,  54 , 133,  21));

		guiRects.Add("rect_upgrade_doublebelt_bg",				new Rect(0,   100 ,   300, 82));
		guiRects.Add("rect_upgrade_doublebelt",					new Rect(0 ,  100 ,   300, 82));
		guiRects.Add("rect_upgrade_doublebelt_btn_installed",	new Rect(206, 154 , 81,  21));
		guiRects.Add("rect_upgrade_doublebelt_btn_nocredits",	new Rect(156, 154 , 133,  21));
		guiRects.Add("rect_upgrade_doublebelt_btn_satinal",		new Rect(156, 154 , 133,  21));

		guiRects.Add("rect_upgrade_proloader_bg",				new Rect(0,   200 ,   300, 82));
		guiRects.Add("rect_upgrade_proloader",					new Rect(0 ,  200 ,   300, 82));
		guiRects.Add("rect_upgrade_proloader_btn_installed",	new Rect(206, 254 , 81,  21));
		guiRects.Add("rect_upgrade_proloader_btn_nocredits",	new Rect(156, 254 , 133,  21));
		guiRects.Add("rect_upgrade_proloader_btn_satinal",		new Rect(156, 254 , 133,  21));

		// The freeplay row has no buy or no-credit slot, because OnGUI always draws it as
		// installed.
		guiRects.Add("rect_upgrade_freeplay_bg",				new Rect(0,   300 ,   300, 82));
		guiRects.Add("rect_upgrade_freeplay",					new Rect(0 ,  300 ,   300, 82));
		guiRects.Add("rect_upgrade_freeplay_btn_installed",		new Rect(206, 354 , 81,  21));


		// quit menu
		int quitmenu_width = Mathf.FloorToInt((Screen.width) * 0.8f);
		// Worked example with a scale factor of 1 and a 1000-pixel-wide screen: the large font is
		// 42, the label height is floor(75.6) = 75, the padding is floor(75 / 1.8) = 41, the
		// height is floor(150 + 112.75) = 262, the width is 800 and the inner width is 760.
		quitmenu_font_size_large = (int)(42 * EverGreen.resim_kucultme_katsayisi);
		quitmenu_font_size_small = (int)(34 * EverGreen.resim_kucultme_katsayisi);
		int quitmenu_label_height = Mathf.FloorToInt(quitmenu_font_size_large * 1.8f);
		int quitmenu_padding = Mathf.FloorToInt(quitmenu_label_height / 1.8f);
		int quitmenu_height = Mathf.FloorToInt(quitmenu_label_height * 2 + quitmenu_padding * 2.75f);
		
		int quitmenu_oneatusu_ustunden = Mathf.FloorToInt(16 * EverGreen.resim_kucultme_katsayisi);
		
		int quitmenu_oneatusu_soldan = Mathf.FloorToInt(22 * EverGreen.resim_kucultme_katsayisi);
		int ic_genislik = Mathf.FloorToInt(quitmenu_width - (20 * EverGreen.resim_kucultme_katsayisi) * 2);

		// Centred on the screen; it is the only quit-menu rectangle in screen space. The three
		// below are relative to the window that GUI.ModalWindow opens on it.
		guiRects.Add("rect_quitmenu", 					new Rect(Screen.width/2 - quitmenu_width/2 , Screen.height/2 - quitmenu_height/2 , quitmenu_width  , quitmenu_height));

		// With the numbers above, the quit button sits at y = 41 + 16 = 57, the cancel button at y
		// = 82 + 75 = 157, and the farewell message at y = 73 with a height of 225.
		guiRects.Add("rect_quitmenu_cancelbutton", 		new Rect(quitmenu_oneatusu_soldan, quitmenu_padding * 2 + quitmenu_label_height, ic_genislik  , quitmenu_label_height));
		guiRects.Add("rect_quitmenu_quitbutton", 		new Rect(quitmenu_oneatusu_soldan, quitmenu_padding + quitmenu_oneatusu_ustunden, ic_genislik  , quitmenu_label_height));
		guiRects.Add("rect_quitmenu_quitmessage", 		new Rect(quitmenu_oneatusu_soldan, quitmenu_padding + quitmenu_oneatusu_ustunden * 2, ic_genislik  , quitmenu_label_height * 3));

	}
	
	void Update () {
		
		// Quitting is deferred to Update so the farewell text from DoMyWindow gets drawn first;
		// quit_now stays true, so Application.Quit is called on every later frame as well.
		if (quit_now)
		{
			Application.Quit();
		}

		// Escape or Space closes every open panel if any is open; otherwise it opens the quit
		// window. If the window is already up, the key does nothing.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) ) {
			if (aktifAcikPencereVarmi()){
				tumAcikPencereleriKapat();
			}
			else{
				if(!model_window_show ){
					model_window_show = true;
				}	
			} 

		}


		// Scrolls the upgrade list by a one-finger drag, since the scroll view has no visible
		// bars. The drag's y delta is added as it is, and OnGUI keeps the resulting value inside
		// the scroll range.
		if (scroll_view_upgrade_show && Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved)
			{
				scrollPosition.y += touch.deltaPosition.y;
			}
		}
		
		if (ses_seviyeleri_degisti)
		{
			ses_seviyeleri_degisti = false;
			// The sliders run from 0 to 100 and audio volume from 0 to 1, so each value is divided
			// by 100. For example, a sound value of 80 gives 0.8, and the gunshot plays at half
			// that, 0.4.
			EverGreen.barrelMotor.audio.volume =  EverGreen.volume_sound_value / 100;
			EverGreen.barrelMotor.audio_gunshot.volume =   EverGreen.barrelMotor.audio.volume / 2 ;
			MyGameManager.Instance.background_sound_source.volume =  EverGreen.volume_music_value / 100;
		}
	
		
		
		
		
		
	}
	
	/// <summary>
	/// Callback for the quit window; GUI.ModalWindow calls it with the window rectangle as origin,
	/// so guiRects["rect_quitmenu_*"] are window-relative.
	/// </summary>
	void DoMyWindow(int windowID)
	{
		
		// The skin's label, button and box styles get the larger font and slider_font each time
		// the window draws.
		GUI.skin.label.fontSize = quitmenu_font_size_large;
		GUI.skin.button.fontSize = quitmenu_font_size_large;
		GUI.skin.box.fontSize = quitmenu_font_size_large;
		
		GUI.skin.label.font = slider_font;
		GUI.skin.box.font = slider_font;
		GUI.skin.button.font = slider_font;
		

		if (quit_confirmed)
		{
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			GUI.Label(guiRects["rect_quitmenu_quitmessage"], "Rest, COWBOY... \n\nYou will need it! ");
		}
		else
		{
			GUI.skin.button.alignment = TextAnchor.MiddleLeft;
			if(GUI.Button(guiRects["rect_quitmenu_quitbutton"], " YES! QUIT FOR NOW"))
			{
				// Starts the one-second delay; from the next GUI pass on, quit_confirmed replaces
				// both buttons with the message.
				StartCoroutine(OyunUygulamasiniKapat (1f)) ;
			}
			
			if(GUI.Button(guiRects["rect_quitmenu_cancelbutton"], " NO! KEEP ON PLAYING" ))
			{
				// Cancelling closes the window and then every panel; if the game was paused,
				// tumAcikPencereleriKapat resumes it through aksiyonPlay.
				EverGreen.barrelMotor.audio.PlayOneShot( EverGreen.barrelMotor.sound_yeehaw_voice );
				model_window_show = false;
				tumAcikPencereleriKapat ();
			}
		}
	}

	
	/// <summary>
	/// Sets quit_confirmed, waits waitTime seconds and then sets quit_now for Update to act on.
	/// </summary>
	IEnumerator OyunUygulamasiniKapat (float waitTime) {
		quit_confirmed = true;
		
		// WaitForSeconds runs on scaled time, and the open quit window has paused the game with a
		// timeScale of 0, so time is restarted here or the wait would never end.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		
		yield return new WaitForSeconds(waitTime);
		
		quit_now = true;
		
	}


	/// <summary>
	/// Immediate-mode drawing, called one or more times per frame; every panel below is drawn only
	/// while its flag is set.
	/// </summary>
	void OnGUI () {
		
		if (model_window_show){
			// Called on every pass while the window is open; after the first call the game is no
			// longer running, so aksiyonPause returns early.
			aksiyonPause (false);
			GUI.skin.window.font = slider_font;
			GUI.skin.box.font = slider_font;
			GUI.skin.button.font = slider_font;
			GUI.skin.label.font = slider_font;
	
			GUI.skin.window.fontSize = (int) (32 * EverGreen.resim_kucultme_katsayisi);
			// The red tint applies to the boxes and the window drawn while it is set; it is put
			// back to white afterwards so later controls are not tinted.
			GUI.backgroundColor = Color.red;
			GUI.Box(guiRects["rect_quitmenu"], "  "); 
			GUI.Box(guiRects["rect_quitmenu"], "  "); 
			GUI.Box(guiRects["rect_quitmenu"], "  ");
			GUI.ModalWindow(0, guiRects["rect_quitmenu"], DoMyWindow, "Wanna Exit ?");
			
			
			GUI.backgroundColor = Color.white;
		}
		
	
		// One shared background texture is drawn behind the settings, upgrade and friend-score
		// panels.
		if ( slider_music_show || scroll_view_upgrade_show || show_friend_scores ) 
			GUI.DrawTexture( guiRects["arka_plan_resmi"], arka_plan_resmi);
			
		// Swapped in after the quit window, so the settings sliders and the upgrade and score
		// controls below use my_slider_skin.
		GUI.skin = my_slider_skin;
		
		if (slider_music_show)
		{
			
			ses_seviyeleri_degisti = true;
			
			GUI.BeginGroup(guiRects["slider_baslangic_noktasi"]);
			GUI.Label(guiRects["txt_settings"], "SETTINGS :" , title_text_style );
			// The format "00" pads to two digits, so 5 shows as "05"; 100 still shows as "100".
			GUI.Label(guiRects["txt_music"], "MUSIC : " + Mathf.RoundToInt( EverGreen.volume_music_value)   .ToString("00") + " / 100 " , slider_text_style );
			// The slider writes straight into the shared EverGreen value; Update applies it to the
			// audio sources later.
			EverGreen.volume_music_value   = GUI.HorizontalSlider(	guiRects["slider_music"], EverGreen.volume_music_value, 0.0f, 100.0f);
			GUI.Label(guiRects["txt_sound"], "SOUND : " + Mathf.RoundToInt( EverGreen.volume_sound_value)    .ToString("00") + " / 100 " , slider_text_style );
			EverGreen.volume_sound_value   = GUI.HorizontalSlider(	guiRects["slider_sound"], EverGreen.volume_sound_value, 0.0f, 100.0f);
			GUI.EndGroup();
		}
		
		
		if ( show_friend_scores )
		{
			GUI.Label(guiRects["txt_friendscoreboard"], "FRIEND SCOREBOARD" , title_text_style );
			
			int satir_sayisi = MyGameManager.Instance.facebookMotor.myFacebookFriendScores.Count;
			
			float scroll_view_height = 200;
			float scroll_scrolled_view_height = 200;
	
			if (satir_sayisi > 0) {
				// The visible height is (rows + 1) * 60, kept between 120 and 250. The scrolled
				// content height is (rows + 2) * 60, at least 300. With 3 friends: 240 visible and
				// 300 content. With no friends the view and its content both stay 200 high, so the
				// message shows whole.
				scroll_view_height = Mathf.Min(250, Mathf.Max(120 ,  (satir_sayisi + 1) * 60  ) );		
				scroll_scrolled_view_height = Mathf.Max(300, ( satir_sayisi  + 2  ) * 60  );	
			}
	
			// The view's top is 90 scaled units below the panel anchor; its height and the content
			// height come from the row count worked out above.
			scrollPositionFacebookScoreBoard = GUI.BeginScrollView( new Rect(  slider_baslangic_noktasi.x , 90 * EverGreen.resim_kucultme_katsayisi + slider_baslangic_noktasi.y , 310 , scroll_view_height ), scrollPositionFacebookScoreBoard, new Rect (0, 0, 310, scroll_scrolled_view_height), false, false);
			
			int sira_numarasi = 0;
			if( MyGameManager.Instance.facebookMotor.myFacebookFriendScores.Count > 0 ){
			
				// Each friend takes a 60-unit row: the picture at x 0, drawn at its own pixel
				// size, and the name and score from x 60.
				foreach (FacebookProfile fb_profile in MyGameManager.Instance.facebookMotor.myFacebookFriendScores) {
					GUI.DrawTexture( new Rect( 0, sira_numarasi * 60, fb_profile.MyPicture.width, fb_profile.MyPicture.height), fb_profile.MyPicture);
					GUI.Label(new Rect( 60, sira_numarasi * 60, 300, 50), fb_profile.first_name + " : " + fb_profile.score  , title_text_style );
					sira_numarasi++;
				}
				
				// Drawn just below the last row; with 3 friends that is at y = 180.
				GUI.Label(new Rect( 0, sira_numarasi * 60, 310, 50), "Invite Your Friends,\nPlay Together!",   slider_text_style );
				
			}else{
				
				GUI.Label(new Rect( 0, sira_numarasi * 60, 310, 100), "\nNone of your Facebook Friends \n\nPlay TapCowboy yet. \n\n\nInvite Your Friends,\n Play Together!", 
				slider_text_style );
				
			}
			
			
			GUI.EndScrollView();
	
			// The close button sits 16 pixels left of and 10 above the panel anchor, and it clears
			// every panel, not only this one.
			if( GUI.Button(	guiRects["btn_close"], img_close ) )
			{
				ekraniTemizle();
			}
		}
		
		if (scroll_view_upgrade_show)
		{
			GUI.Label(guiRects["txt_upgrade"], "UPGRADES :" , title_text_style );

			scrollPosition = GUI.BeginScrollView( guiRects["slider_upgrades"], scrollPosition, guiRects["slider_upgrade_scroll_edilen_alan_boyutlari"], false, false);
			
			GUI.DrawTexture( guiRects["rect_upgrade_timeshifter_bg"] ,  img_up1 );
			GUI.DrawTexture( guiRects["rect_upgrade_timeshifter"] ,  img_upgrade_objesi_timeshifter );
			UpgradeObjesi upgradeObjesiTimeShifter = EverGreen.upgradeMotor.IstenilenTipdeUpgradeObjesiGetir( UpgradeObjeTipleri.TimeShifter );
			// Each purchasable row has three states: installed if at least one was bought; a buy
			// button if total credits are strictly greater than the price; otherwise the no-credit
			// image. With a price of 500 and 500 credits, the no-credit image shows.
			if( upgradeObjesiTimeShifter.alinan_adet > 0){
				GUI.DrawTexture(guiRects["rect_upgrade_timeshifter_btn_installed"] , img_btn_satin_alinmis );
			} else{
				if( MyGameManager.Instance.toplamKazanilanAltin > upgradeObjesiTimeShifter.fiyati){
					if  ( GUI.Button(guiRects["rect_upgrade_timeshifter_btn_satinal"] , img_btn_satinal ) ){
						// A purchase shows on a later GUI pass, once UpgradeSatinAl has changed
						// alinan_adet or the credits.
						EverGreen.upgradeMotor.UpgradeSatinAl(UpgradeObjeTipleri.TimeShifter);
					}
				}	else{
					GUI.DrawTexture( guiRects["rect_upgrade_timeshifter_btn_nocredits"] , img_btn_kredi_yetersiz );
				}
			}


			GUI.DrawTexture( guiRects["rect_upgrade_doublebelt_bg"]  , img_up1 );
			GUI.DrawTexture( guiRects["rect_upgrade_doublebelt"]  , img_upgrade_objesi_doublebelt );
			UpgradeObjesi upgradeObjesiDoubleBelt = EverGreen.upgradeMotor.IstenilenTipdeUpgradeObjesiGetir( UpgradeObjeTipleri.DoubleBelt );
			if( upgradeObjesiDoubleBelt.alinan_adet > 0){
				GUI.DrawTexture(  guiRects["rect_upgrade_doublebelt_btn_installed"]  , img_btn_satin_alinmis );
			} else{
				if( MyGameManager.Instance.toplamKazanilanAltin > upgradeObjesiDoubleBelt.fiyati){
					if  ( GUI.Button(  guiRects["rect_upgrade_doublebelt_btn_satinal"]  , img_btn_satinal ) ){
						EverGreen.upgradeMotor.UpgradeSatinAl(UpgradeObjeTipleri.DoubleBelt);
					}
				}else{
					GUI.DrawTexture( guiRects["rect_upgrade_doublebelt_btn_nocredits"] , img_btn_kredi_yetersiz );
				}
			}

			GUI.DrawTexture( guiRects["rect_upgrade_proloader_bg"] , img_up1 );
			GUI.DrawTexture( guiRects["rect_upgrade_proloader"] , img_upgrade_objesi_proloader );
			UpgradeObjesi upgradeObjesiProLoader = EverGreen.upgradeMotor.IstenilenTipdeUpgradeObjesiGetir( UpgradeObjeTipleri.ProLoader );
			if( upgradeObjesiProLoader.alinan_adet > 0){
				GUI.DrawTexture(  guiRects["rect_upgrade_proloader_btn_installed"] , img_btn_satin_alinmis );
			} else{
				if( MyGameManager.Instance.toplamKazanilanAltin > upgradeObjesiProLoader.fiyati){
					if  ( GUI.Button(  guiRects["rect_upgrade_proloader_btn_satinal"]  , img_btn_satinal ) ){
						EverGreen.upgradeMotor.UpgradeSatinAl(UpgradeObjeTipleri.ProLoader);
					}
				}else{
					GUI.DrawTexture( guiRects["rect_upgrade_proloader_btn_nocredits"] , img_btn_kredi_yetersiz );
				}
			}
		
			GUI.DrawTexture( guiRects["rect_upgrade_freeplay_bg"] , img_up1 );
			GUI.DrawTexture(guiRects["rect_upgrade_freeplay"] , img_upgrade_objesi_freeplay );
			// The freeplay row always shows the installed badge; no upgrade object is looked up
			// for it.
			GUI.DrawTexture(guiRects["rect_upgrade_freeplay_btn_installed"] , img_btn_satin_alinmis );

			GUI.EndScrollView();

			// Drawn after EndScrollView, so the credit total stays fixed below the list while it
			// scrolls.
			GUI.Label(guiRects["txt_total_credits"], "Total Credits : " + MyGameManager.Instance.toplamKazanilanAltin  , title_text_style );
			

			
		}


	}
	
	
	/// <summary>
	/// Places the sprite buttons at the bottom screen corners in world units, and sizes and
	/// positions the GUI background in screen units.
	/// </summary>
	private void pozisyonlariAyarla ()
	{

		// For an orthographic camera the half-height is orthographicSize and the half-width is
		// aspect times that. With a size of 5 and an aspect of 1.6, the bottom-left corner is (-8,
		// -5) plus the camera position.
		float kameranin_y_ekseni_yarisi = Camera.main.orthographicSize;
		float kameranin_aspecti_ile_y_ekseninin_carpimi = Camera.main.aspect * kameranin_y_ekseni_yarisi;
		
		Vector3 ustsol_koordinat = new Vector3(
			-kameranin_aspecti_ile_y_ekseninin_carpimi, 
			kameranin_y_ekseni_yarisi,
			0) + Camera.main.transform.position;
		Vector3 ustsag_koordinat = new Vector3(
			kameranin_aspecti_ile_y_ekseninin_carpimi,
			kameranin_y_ekseni_yarisi,
			0) + Camera.main.transform.position;
		Vector3 altsol_koordinat = new Vector3(
			-kameranin_aspecti_ile_y_ekseninin_carpimi,
			-kameranin_y_ekseni_yarisi,
			 0) + Camera.main.transform.position;
		Vector3 altsag_koordinat = new Vector3(
			kameranin_aspecti_ile_y_ekseninin_carpimi,
			-kameranin_y_ekseni_yarisi,
			0) + Camera.main.transform.position;
		
		// All buttons are spaced by the size of the play button's sprite, so the other button
		// sprites are assumed to be about the same size.
		Bounds b = btn_play.GetComponent<SpriteRenderer>().bounds;
		
		// Pause, play and replay share one spot at the bottom left and differ only in z.
		// aksiyonPlay and aksiyonPause switch between play and pause by toggling them active.
		btn_pause.transform.position 		= new Vector3(altsol_koordinat.x + b.size.x/2  , altsol_koordinat.y + b.size.y/1.85f, -2);
		btn_pause.SetActive(true);
		
		
		btn_play.transform.position 		= new Vector3(altsol_koordinat.x + b.size.x/2  , altsol_koordinat.y + b.size.y/1.85f, -1);

		btn_replay.transform.position 		= new Vector3(altsol_koordinat.x + b.size.x/2  , altsol_koordinat.y + b.size.y/1.85f, -2);
	
		
		// Upgrade sits 1.6 button widths in from the left edge; settings mirrors it from the right
		// edge, and info mirrors the pause spot.
		btn_upgrade.transform.position 		= new Vector3(altsol_koordinat.x + 1.6f * b.size.x  , altsol_koordinat.y + b.size.y/1.85f, -2);
		btn_upgrade.SetActive(true);
		
		btn_info.transform.position 		= new Vector3(altsag_koordinat.x - b.size.x/2  , altsag_koordinat.y + b.size.y/1.85f, -2);
		btn_info.SetActive(true);
		
		btn_settings.transform.position 	= new Vector3(altsag_koordinat.x - 1.6f * b.size.x   , altsag_koordinat.y + b.size.y/1.85f, -2);
		btn_settings.SetActive(true);
		
		
		
		
		
		// A margin of 40 scaled units in width and 290 in height. With ekran_genisligi (1000,
		// 1600) and a factor of 1, the size is (960, 1310) and the position is (20, 135): centred
		// horizontally and 10 units above centre vertically.
		arka_plan_resmi_size = new Vector2(  MyGameManager.Instance.ekran_genisligi.x - (40 * EverGreen.resim_kucultme_katsayisi ) , MyGameManager.Instance.ekran_genisligi.y   - ( 290 * EverGreen.resim_kucultme_katsayisi) );
		
		arka_plan_resmi_posizyonu =  new Vector3( ( MyGameManager.Instance.ekran_genisligi.x - arka_plan_resmi_size.x) / 2 , -10 * EverGreen.resim_kucultme_katsayisi + (MyGameManager.Instance.ekran_genisligi.y - arka_plan_resmi_size.y) / 2 , 10);
		
		
	}



	/// <summary>
	/// Entry point for menu button presses. The same action twice in a row toggles it off, which
	/// runs btn_play instead. For example, btn_settings opens settings, and a second btn_settings
	/// resumes play and closes the panel.
	/// </summary>
	public void AksiyonAl( string aksiyon = "")
	{
		if (model_window_show)
		{
			return;
		}
		
		if (aktif_aksiyon == aksiyon)
		{
			aktif_aksiyon = "bos";
			aksiyon = "btn_play";
		}
		else
		{
			// Any other string is stored as well, even one the switch below ignores.
			aktif_aksiyon = aksiyon;
		}

		switch (aksiyon) {
			case  "btn_replay" :
				aksiyonReplay();
				break;
			case  "btn_play" :
				aksiyonPlay();
			break;
			case  "btn_pause" :
				aksiyonPause ( true );
			break;
			case  "btn_info_comboshots" :
			case  "btn_info_howwhattoshoot" :
			case  "btn_info_main_link" :
			// All info variants record "btn_help" as the active action, so a following "btn_help"
			// toggles the info page off, while another "btn_info_*" opens the chosen page.
			case  "btn_help" :
				ekraniTemizle();
				// Opening a panel pauses a running game without tinting the play button.
				aksiyonPause (false);
				aksiyonInfo( aksiyon );
				aktif_aksiyon = "btn_help";
				break;
			case  "btn_settings" :
				ekraniTemizle();
				aksiyonPause (false);
				aksiyonSettings();
				break;
			case  "btn_upgrade" :
			case  "btn_upgrade_aktif" :
				ekraniTemizle();
				aksiyonPause (false);
				aksiyonUpgrade();
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Clears the panels and hands the restart to MyGameManager.GameRun.
	/// </summary>
	private void aksiyonReplay () {
		
		ekraniTemizle();
		
		MyGameManager.Instance.GameRun();
	
	}
	
	/// <summary>
	/// Closes every panel and sets the game running again. If the game was paused it is resumed;
	/// otherwise the game-over report is shown. Either way the music plays and time runs at normal
	/// speed.
	/// </summary>
	private void aksiyonPlay (){
		
		ekraniTemizle();
		btn_play.SetActive (false);
		btn_pause.SetActive (true);
		
		if (EverGreen.isGamePaused)
		{
			EverGreen.isGameRunning = true;
			EverGreen.isGamePaused = false;
		}
		else
		{
			EverGreen.gameOverReport.SetActive( true );
		}
		
		MyGameManager.Instance.background_sound_source .Play();
		
		Time.timeScale = 1f;
		// fixedDeltaTime is kept proportional to timeScale from a base of 0.02, so it is 0.02 here
		// and 0 while paused.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		
	}
	
	/// <summary>
	/// Pauses only a running game: it swaps the play and pause buttons, sets the paused flags,
	/// pauses the music and stops time. When the argument is true, the play button is tinted first,
	/// even if the game is not running.
	/// </summary>
	private void aksiyonPause ( bool play_tusunu_renklendir = false ){
		
		if (play_tusunu_renklendir)
		{
			if (EverGreen.isGameRunning)
			{
				btn_play.renderer.material.color = aktif_menu_item_rengi;
			}
			else
			{
				btn_play.renderer.material.color = Color.gray;
			}
		}
	
		// A game that is over or already paused is left alone, which makes repeated calls from
		// OnGUI harmless.
		if ( ! EverGreen.isGameRunning ){
			return ;
		}
		
		btn_play.SetActive (true);
		btn_pause.SetActive (false);
		
		EverGreen.isGameRunning = false;	
		EverGreen.isGamePaused = true;
		
		MyGameManager.Instance.background_sound_source.Pause();
		
		Time.timeScale = 0f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
		
	}

	/// <summary>
	/// Shows one info page on the message background and hides the game-over report and
	/// progress-bar texts. The two sub-pages also show the link back to the main page.
	/// </summary>
	private void aksiyonInfo ( string  aksiyon = "btn_info_main" ){
		EverGreen.gameOverReport.SetActive( false );
		MyGameManager.Instance.myProgressBar.txt_high_score_goster = false;
		MyGameManager.Instance.myProgressBar.txt_kaybetme_aciklamasi_goster = false;

		
		btn_info.renderer.material.color = aktif_menu_item_rengi;
		mesaj_arka_plan.SetActive(true);
		scroll_view_infoalanlari_show = true;
		
		switch (aksiyon) {
		case  "btn_info_howwhattoshoot" :
			aktif_info_sayfasi = pg_shootinfo;
			btn_main_link.SetActive(true);
			break;
		case  "btn_info_comboshots" :
			aktif_info_sayfasi = pg_comboshots;
			btn_main_link.SetActive(true);
			break;
		case  "btn_info_main_link" :
		case  "btn_info_main" :
		default:
			btn_main_link.SetActive(false);
			aktif_info_sayfasi = pg_main;
		break;
}
		
		
		// The page shown before is not hidden here; every caller runs ekraniTemizle first, which
		// hides it.
		aktif_info_sayfasi.SetActive(true);
		
	}
	
	private void aksiyonSettings (){	
		EverGreen.gameOverReport.SetActive( false );
		btn_settings.renderer.material.color = aktif_menu_item_rengi;
		mesaj_arka_plan.SetActive(true);
		slider_music_show = true;
	}
	
	private void aksiyonUpgrade (){
		EverGreen.gameOverReport.SetActive( false );
		btn_upgrade.renderer.material.color = aktif_menu_item_rengi;
		mesaj_arka_plan.SetActive(true);
		scroll_view_upgrade_show = true;
	}
		
	/// <summary>
	/// Public entry for showing friend scores; unlike the other panel openers, it does not pause
	/// the game.
	/// </summary>
	public void aksiyonFacebookScoreboardGoster() {
		EverGreen.gameOverReport.SetActive( false );
		
		ekraniTemizle();
		mesaj_arka_plan.SetActive(true);
		show_friend_scores = true;
		
	}
	
	
	
	/// <summary>
	/// Resets the menu to no panel: it clears every panel flag, hides the background, the info page
	/// and the back link, and puts all button tints back to white.
	/// </summary>
	private void ekraniTemizle ()
	{
		MyGameManager.Instance.myProgressBar.txt_new_best_score_uyarisi_cikart_durumu = false;
		slider_music_show = false;
		scroll_view_upgrade_show = false;
		scroll_view_infoalanlari_show = false;
		mesaj_arka_plan.SetActive(false);
		// The Unity object test is false when no page has been chosen yet or the page object was
		// destroyed.
		if (aktif_info_sayfasi)
			aktif_info_sayfasi.SetActive (false);
		
		btn_main_link.SetActive(false);
		
		btn_play.renderer.material.color = Color.white;
		btn_pause.renderer.material.color = Color.white;
		btn_upgrade.renderer.material.color = Color.white;
		btn_upgrade_aktif.renderer.material.color = Color.white;
		btn_info.renderer.material.color = Color.white;
		btn_settings.renderer.material.color = Color.white;
		show_friend_scores = false;
		
		// Neither running nor paused means the game is over, so the game-over report and the high
		// score are shown again.
		if (! EverGreen.isGameRunning && ! EverGreen.isGamePaused)
		{
			EverGreen.gameOverReport.SetActive( true );
			MyGameManager.Instance.myProgressBar.txt_high_score_goster = true;
		}
		
	}
	
	/// <summary>
	/// True when any of the four panels is open; the quit window is not counted.
	/// </summary>
	public bool aktifAcikPencereVarmi ()
	{
		if (slider_music_show || scroll_view_upgrade_show || show_friend_scores || scroll_view_infoalanlari_show)
		{
			return true;
		}
		return false;
	}

	public void tumAcikPencereleriKapat ()
	{
		// Nothing is left open, so the next press of a button opens its panel again.
		aktif_aksiyon = "bos";
		// A paused game is resumed, and aksiyonPlay clears the panels itself; otherwise only the
		// panels are cleared.
		if (EverGreen.isGamePaused)
		{
			aksiyonPlay();
		}
		else
		{
			ekraniTemizle();
		}
	}

	
	
	
}
