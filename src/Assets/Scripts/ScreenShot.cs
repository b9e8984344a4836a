/*
 * Shares a screenshot that shows the score and best score on Android. ShareScreenshotWithText
 * switches the screen into a share layout: buttons disabled, hide_objects off, show_objects and
 * score texts on, background transparent. It then plays a sound and starts CaptureScreenShot,
 * which waits for the image file and hands it to Share. Share opens the Android share chooser and
 * switches the layout back. screenShotPath is set before the coroutine starts and is read by it,
 * so that order must be kept.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine.UI;



public class ScreenShot : MonoBehaviour 
{
    public Image buttonShare;
    public Image button_share_img;

    public List<GameObject> hide_objects = new List<GameObject>();
    public List<GameObject> show_objects = new List<GameObject>();

    public string message;
    public string ScreenshotName = "screenshot.png"; //Name of image you are sharing

    /// <summary>
    /// Full file path, persistentDataPath plus ScreenshotName. It is set in ShareScreenshotWithText
    /// and polled by CaptureScreenShot.
    /// </summary>
    string screenShotPath;

    private bool isProcessing;

    /// <summary>
    /// Created in Start, so ShareScreenshotWithText needs Start to have run before it calls Text()
    /// on these.
    /// </summary>
    private LocalisedString local_score;
    private LocalisedString local_best;

    public AudioClip playS;

    public GameObject s;
    public GameObject bg;    
    public Text score_text;
    public Text best_text;

    public Text score_text_2;
    public Text best_text_2;



    void Start()
    {
        local_best = new LocalisedString();
        local_score = new LocalisedString();

        local_best.LocalisedString_("best");
        local_score.LocalisedString_("score");
    }

    public void ShareScreenshotWithText(string text)
    {
        buttonShare.enabled = false;
        button_share_img.enabled = false;

        SetObjectActive(s, true);

        // Alpha 0 makes the background invisible in the capture, and Share sets it back to 1.
        bg.GetComponent<Image>().color = new Color(1, 1, 1, 0);

        score_text.gameObject.SetActive(true);

        // Each label is the localised word, a colon and the number, for example "…: 120", and is
        // copied into the matching _2 text.
        score_text.text = local_score.Text() + ": " + ScoreManager.score.ToString();
        score_text_2.gameObject.SetActive(true);
        score_text_2.text = score_text.text;

        best_text.gameObject.SetActive(true);
        best_text.text = local_best.Text() + ": " + ScoreManager.currentBest.ToString();
        best_text_2.gameObject.SetActive(true);
        best_text_2.text = best_text.text;

        for (int A = 0; A < hide_objects.Count; A++)
        {
            hide_objects[A].SetActive(false);
        }

        for (int A = 0; A < show_objects.Count; A++)
        {
            show_objects[A].SetActive(true);
        }
        
       
        s.GetComponent<showChar>().showChara();

        SoundManager.instance.PlaySingle(playS);

        screenShotPath = Application.persistentDataPath + "/" + ScreenshotName; 
        // Started by name, so the string must match the coroutine's method name exactly. The text
        // argument is passed through to Share.
        StartCoroutine("CaptureScreenShot", text);

    }



    /// <summary>
    /// Calls SetActive only when obj is not null, and active is false when omitted.
    /// </summary>
    private void SetObjectActive(GameObject obj, bool active = false)
    {
        if (obj != null)
        {
            obj.SetActive(active);
        }
    }

    IEnumerator CaptureScreenShot(string text)
    {
        // Any older file is removed first; otherwise the wait below would find it at once and
        // share the previous image.
        if (File.Exists(screenShotPath))
            File.Delete(screenShotPath);

        Application.CaptureScreenshot(ScreenshotName); //name SS

        float startTime = Time.time;

        // Polls once per frame. If no file appears within 5 seconds, the coroutine ends without
        // calling Share.
        while (!File.Exists(screenShotPath))
        {
            if (Time.time - startTime > 5.0f)
                yield break;
            yield return null;
        }

        if (File.Exists(screenShotPath))
            Share(text, screenShotPath, string.Empty);
    }




    

    public void Share(string shareText, string imagePath, string url, string subject = "")
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");


        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
        currentActivity.Call("startActivity", chooser);

        // The layout is restored right after the chooser starts: background opaque, hidden objects
        // back on, share-only objects and all four score texts off, buttons re-enabled.
        SetObjectActive(s, false);
        bg.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        for (int A = 0; A < hide_objects.Count; A++)
        {
            hide_objects[A].SetActive(true);
        }

        for (int A = 0; A < show_objects.Count; A++)
        {
            show_objects[A].SetActive(false);
        }

        score_text.gameObject.SetActive(false);
        best_text.gameObject.SetActive(false);
        best_text_2.gameObject.SetActive(false);
        score_text_2.gameObject.SetActive(false);


        buttonShare.enabled = true;
        button_share_img.enabled = true;


        SetObjectActive(s, false);

        bg.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        for (int A = 0; A < hide_objects.Count; A++)
        {
            hide_objects[A].SetActive(true);
        }

        for (int A = 0; A < show_objects.Count; A++)
        {
            show_objects[A].SetActive(false);
        }

        score_text.gameObject.SetActive(false);
        best_text.gameObject.SetActive(false);
        best_text_2.gameObject.SetActive(false);
        score_text_2.gameObject.SetActive(false);

        buttonShare.enabled = true;
        button_share_img.enabled = true;
    }
}
