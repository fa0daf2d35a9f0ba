/*
 * Splash scene. Awake keeps the screen on and, on devices without shadow support, picks a quality
 * level by screen width. Start shows a random background, subscribes Firebase messaging handlers
 * that only log, and starts a coroutine. After timeShowingIntro seconds, the coroutine records
 * shadow support, clears the shop flag, saves, and loads nextScene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Messaging;

public class Intro : MonoBehaviour
{

    public string nextScene;
    public Sprite[] backgrounds;
    public Image panel;
    public int timeShowingIntro = 5;
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        try
        {
            if (!SystemInfo.supportsShadows)
            {
                // Screens 854 pixels wide or narrower get level 0; wider ones get level 1.
                if (Screen.width <= 854)
                {
                    QualitySettings.SetQualityLevel(0);
                }
                else
                {
                    QualitySettings.SetQualityLevel(1);
                }
            }
        }
        catch
        {
            Debug.LogWarning("Can't set quality settings");
        }
    }

    void Start()
    {
        // The int overload excludes its maximum, so the index runs from 0 to Length - 1;
        // backgrounds needs at least one sprite.
        int randomValue = UnityEngine.Random.Range(0,backgrounds.Length);
        panel.sprite = backgrounds[randomValue];
        StartCoroutine(ShowNextScene());
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        UnityEngine.Debug.Log("Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        UnityEngine.Debug.Log("Received a new message from: " + e.Message.From);
    }

    IEnumerator ShowNextScene()
    {
        yield return new WaitForSeconds(timeShowingIntro);
        if (nextScene != null)
        {
            // These values are stored and saved before the load so the next scene starts with
            // them.
            GameManager.State.SupportsShadow = SystemInfo.supportsShadows;
            GameManager.State.GoToTheShop = false;
            DataManager.Save();
            SceneManager.LoadSceneAsync(nextScene);
        }
        else
        {
            Debug.LogWarning("Don't have write Scene name to load.");
        }
    }
}
