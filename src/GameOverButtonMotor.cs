/*
 * Drives the game-over screen's buttons. Each frame while the game is not running, it tints the
 * Facebook and Google Play buttons white or grey from the login state and the per-button click
 * flags. On a left-mouse press it raycasts from the second camera into the game-over layer and
 * acts on the hit object's name. The click flags are the shared state: taps set them and the
 * colouring code reads them. Awake must run first, because it builds the layer mask the raycast
 * needs.
 */
using UnityEngine;

public class GameOverButtonMotor : MonoBehaviour 
{
	public GameObject btn_facebook_login;
	public GameObject btn_facebook_submit_score;
	public GameObject btn_facebook_invite_friends;
	public GameObject btn_facebook_screenshot_button;

	public GameObject btn_gps_login;
	public GameObject btn_gps_rateus;
	public GameObject btn_gps_leaderboard;
	public GameObject btn_gps_achievements;
	
	/// <summary>
	/// Tint for buttons that cannot be used now; white marks a usable button.
	/// </summary>
	public Color32 inaktif_buton_rengi = new Color32(100,150,150,170);
	/// <summary>
	/// Layer mask holding the single bit of the game-over GUI layer.
	/// </summary>
	private int vurulabilirGameOverObjeleriLayerCast;
	public bool gps_login_clicked;
	private bool gps_leaderboard_clicked;
	private bool gps_achievements_clicked;
	private bool gps_rateus_clicked;
	public bool fb_screenshot_clicked;
	private bool fb_login_clicked;
	private bool fb_submitscore_clicked;

	string leaderboard = "YOUR_LEADERBOARD_ID";

	void Awake()
	{
		// A layer number of 8, for example, gives 1 << 8 = 256, so the raycast only tests that one
		// layer.
		vurulabilirGameOverObjeleriLayerCast = 1 << EverGreen.rayCastGameOverGUILayerNumber;

	}
	
	void Update () {

		// Tinting and tap handling run only while no game is running, so taps during play are
		// ignored here.
		if(!EverGreen.isGameRunning){

			facebookButonlariniAktifEt();

		}

	}
	
	private void facebookButonlariniAktifEt(){

		// When logged in, the login button is greyed and the other Facebook buttons turn white,
		// except the screenshot button after a screenshot has been started.
		if(FB.IsLoggedIn) {

			btn_facebook_login.renderer.material.color = inaktif_buton_rengi;
			btn_facebook_submit_score.renderer.material.color = Color.white;
			btn_facebook_invite_friends.renderer.material.color = Color.white;

			if(fb_screenshot_clicked){

				btn_facebook_screenshot_button.renderer.material.color = inaktif_buton_rengi;

			}else{
				
				btn_facebook_screenshot_button.renderer.material.color = Color.white;
				
			}

		}else{

			// When logged out, every Facebook action except login is greyed, and login is greyed
			// only while its flag is set.
			if(fb_login_clicked){

				btn_facebook_login.renderer.material.color = inaktif_buton_rengi;

			}else{

				btn_facebook_login.renderer.material.color = Color.white;

			}

			btn_facebook_submit_score.renderer.material.color = inaktif_buton_rengi;
			btn_facebook_invite_friends.renderer.material.color = inaktif_buton_rengi;
			btn_facebook_screenshot_button.renderer.material.color = inaktif_buton_rengi;

		}



		
		// The Google Play buttons follow the same pattern as the Facebook buttons, using the login
		// state reported by the services motor.
		if (MyGameManager.Instance.googlePlayServicesMotor.isLoggedInGooglePlayServices ()) {

			btn_gps_login.renderer.material.color = inaktif_buton_rengi;

			if (gps_leaderboard_clicked)
				btn_gps_leaderboard.renderer.material.color = inaktif_buton_rengi;
			else
				btn_gps_leaderboard.renderer.material.color = Color.white;

			if (gps_achievements_clicked)
				btn_gps_achievements.renderer.material.color = inaktif_buton_rengi;
			else
				btn_gps_achievements.renderer.material.color = Color.white;

			if (gps_rateus_clicked)
				btn_gps_rateus.renderer.material.color = inaktif_buton_rengi;
			else
				btn_gps_rateus.renderer.material.color = Color.white;

		} else {
			
			// Nothing in this class clears this flag, so after the first tap the login button
			// stays grey and ignores further taps.
			if (gps_login_clicked)
				btn_gps_login.renderer.material.color = inaktif_buton_rengi;
			else
				btn_gps_login.renderer.material.color = Color.white;

			btn_gps_leaderboard.renderer.material.color = inaktif_buton_rengi;
			btn_gps_achievements.renderer.material.color = inaktif_buton_rengi;
			
		}

		if(Input.GetMouseButtonDown(0)){

			// An open modal window blocks every button on this screen.
			if(MyGameManager.Instance.menuButtonManagerScript.model_window_show == true)
				return;

			Ray ray = EverGreen.cameraSecond.ScreenPointToRay(Input.mousePosition);
			// The ray is cast from the second camera and reaches 20 units; buttons farther along
			// the ray are not hit, and only the GameOverGUI layer is hit.
			RaycastHit2D h_body =	Physics2D.Raycast(ray.origin, ray.direction, 20f, vurulabilirGameOverObjeleriLayerCast);

			if(h_body){

				GameObject body = h_body.transform.gameObject;

				// Each case matches the name of a scene GameObject, so renaming an object in the
				// scene breaks its case.
				switch(body.name){

				case "btn_ourGames":

					Application.OpenURL("market://search?q=pub:Ixridor+Games");

					break;

				case "btn_gps_login":

					if(!gps_login_clicked){

						// The flag is set before Login is called, so repeated taps do not start a
						// second login.
						gps_login_clicked = true;

						MyGameManager.Instance.googlePlayServicesMotor.Login();

					}
						
					break;
					
				case "btn_gps_logout":
					
					MyGameManager.Instance.googlePlayServicesMotor.Logout();
					
					break;
						
					
				case "btn_gps_rateus":

					// The flag is cleared as soon as RateUs returns, so the button stays white and
					// responds again on the next tap; leaderboard, achievements, Facebook login
					// and submit score follow the same pattern.
					if(!gps_rateus_clicked){

						gps_rateus_clicked = true;
						
						MyGameManager.Instance.googlePlayServicesMotor.RateUs();

						gps_rateus_clicked = false;

					}
					
					break;
				
				case "btn_gps_leaderboard":
					
					if(!gps_leaderboard_clicked)
					{
						gps_leaderboard_clicked = true; 

						MyGameManager.Instance.googlePlayServicesMotor.ShowLeaderboard();

						gps_leaderboard_clicked = false; 
						
					}

					break;

				case "btn_gps_achievements":
					
					if(!gps_achievements_clicked)
					{
						
						gps_achievements_clicked = true; 

						MyGameManager.Instance.googlePlayServicesMotor.ShowAchievements();

						gps_achievements_clicked = false; 
						
					}
					
					break;

				case "btn_play":
					
					MyGameManager.Instance.GameRun();
					// The random pitch from 0.5 to 1.5 is set on the shared audio source, so it
					// applies to both one-shot sounds that follow.
					EverGreen.barrelMotor.audio.pitch = Random.Range(0.5f,1.5f);
					EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_reload,.7f);
					EverGreen.barrelMotor.audio.PlayOneShot(EverGreen.barrelMotor.sound_yeehaw,1f);
					
					break;

					//---------------------------FACEBOOK---------------------------//

				case "btn_facebook_login":
					
					if (!FB.IsLoggedIn && !fb_login_clicked) {

						fb_login_clicked = true;

						MyGameManager.Instance.facebookMotor.FacebookLogin();

						fb_login_clicked = false;

					}

					break;
					
				case "btn_facebook_invite_friends":
					
					if (FB.IsLoggedIn) {

						MyGameManager.Instance.facebookMotor.FacebookInviteFriends();

					}
					
					break;
					
				case "btn_facebook_submit_score":

					if (FB.IsLoggedIn && !fb_submitscore_clicked) {

						fb_submitscore_clicked = true;

						MyGameManager.Instance.facebookMotor.ShowFacebookScoreboard();

						fb_submitscore_clicked = false;

					}
					
					break;
					
				case "btn_facebook_screenshot_button":
					
					if(!fb_screenshot_clicked)
					{
						// A tap made before login sets no flag, so the button works once signed in.
						if(FB.IsLoggedIn)
						{
							// The flag stays set within this class, so only one screenshot can be
							// taken this way.
							fb_screenshot_clicked = true;
							
							btn_facebook_screenshot_button.renderer.material.color = inaktif_buton_rengi;
							
							StartCoroutine(MyGameManager.Instance.facebookMotor.TakeScreenshot());

						}
					}
					
					break;


				default:
					break;

				}
			}

		}

	}

}
