/*
 * Prepares the first scene. It resets the time scale, starts loading the scene at build index 1,
 * signs the local user in to Google Play Games and plays a fullscreen intro movie. LoadNewScene is
 * started twice: once directly, and again from PlayVideoCoroutine after three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GooglePlayGames;

public class Intro : MonoBehaviour
{
    void Start(){
        // WaitForSeconds runs on scaled time, so a time scale left at zero would keep the
        // coroutines from ever finishing.
        Time.timeScale = 1;
        StartCoroutine(LoadNewScene());

        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                string idToken = PlayGamesPlatform.Instance.GetIdToken();
                Debug.Log("Id token received: " + !string.IsNullOrEmpty(idToken));
            }
            else
            {
            }
        });

        Handheld.PlayFullScreenMovie("RenvozaGamesIpad.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        StartCoroutine(PlayVideoCoroutine(3.0f));
    }

    IEnumerator PlayVideoCoroutine(float timer){
        yield return new WaitForSeconds(timer);
        StartCoroutine(LoadNewScene());

    }
    IEnumerator LoadNewScene(){
        yield return new WaitForSeconds(3.0f);
        AsyncOperation async = SceneManager.LoadSceneAsync(1);
        while(!async.isDone){
            yield return null;
        }
    }
}
