/*
 * Shows a loading screen while the game scene loads in the background with activation held back.
 * Once progress reaches 0.9, where Unity pauses a load whose activation is not allowed, the
 * loading text hides and a start button appears. Clicking it plays a sound and greys the GUI for a
 * second, then sets doLoadNextFrame. The loading coroutine checks that flag every half second and
 * then lets the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelPreloader : MonoBehaviour
{
    private AsyncOperation async = null;
    private float loadProgress = 0;
    public bool doLoadNextFrame = false;
    public Texture2D emptyProgressBar, fullProgressBar;
    public GameObject loading_text;
    public Texture2D start_button;
    private bool show_start_button = false;
    public GUISkin my_slider_skin;
    public AudioSource audio;
    public AudioClip sound_start_button_clicked;
    bool start_button_tiklandi = false;
    Dictionary<string, Rect> guiRects = new Dictionary<string, Rect>();


    void Awake()
    {
        doLoadNextFrame = false;

        // The rects are fixed in Awake from the screen size; the loading bar is 100 by 10 pixels
        // and centred on screen.
        guiRects.Add("start_button", new Rect(Screen.width / 2 - 80, Screen.height / 2 - 40, 160, 160));
        guiRects.Add("get_ready", new Rect(Screen.width / 2 - 42, Screen.height / 2 - 38, 84, 76));
        guiRects.Add("loadingbar_rec", new Rect(Screen.width / 2 - 50, Screen.height / 2 - 5, 100, 10));
    }

    void Start()
    {
        StartCoroutine(LevelLoaderProcess());
        audio.Play();
    }

    void OnGUI()
    {
        GUI.skin = my_slider_skin;

        if(start_button_tiklandi)
            GUI.color = Color.gray;

        if(show_start_button)
        {
            if (doLoadNextFrame == false)
            {
                if (GUI.Button(guiRects["start_button"], start_button))
                {
                    start_button_tiklandi = true;
                    StartCoroutine(SaniyedelikTimer(1));
                }   
            }
            else
            {
                GUI.Label(guiRects["get_ready"],"Get Ready");
            }
        }
        
        // The bar is drawn only before the button appears; its filled part is 100 * progress
        // pixels wide, for example 45 at 0.45.
        if (show_start_button == false && async != null)
        {
            GUI.DrawTexture(guiRects["loadingbar_rec"], emptyProgressBar);
            GUI.DrawTexture(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 5, 100 * async.progress, 10), fullProgressBar);
            GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        }
    }

    IEnumerator SaniyedelikTimer(float sayac = 2)
    {
        audio.PlayOneShot(sound_start_button_clicked);

        while (sayac > 0)
        {
            sayac--;
            yield return new WaitForSeconds(1);
            start_button_tiklandi = false;
        }

        doLoadNextFrame = true;
        
    }

    IEnumerator LevelLoaderProcess()
    {
        async = Application.LoadLevelAsync("gameScreen");
        async.allowSceneActivation = false;

        while (async.isDone == false)
        {
            loadProgress = async.progress;

            if (loadProgress >= 0.9f)
            {
                loading_text.SetActive(false);
                show_start_button = true;
                // Leaving the loop here matters: with activation held back the load never reaches
                // isDone, so waiting for it would never end.
                break;
            }

            yield return null;
        }

        while (doLoadNextFrame == false)
        {
            yield return new WaitForSeconds(.5f);
        }
        async.allowSceneActivation = true;
    }
}
