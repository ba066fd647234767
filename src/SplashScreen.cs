/*
 * Starts the StartApp SDK, records consent with the current Unix time in milliseconds, and
 * preloads an ad; after waitTime seconds it shows that ad, preloads the next one and loads the
 * MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {



    public float waitTime = 2f;


    void Start()
    {
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.setUserConsent("pas",
                                (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds,
                                false);
        StartApp.StartAppWrapper.loadAd();
        StartCoroutine(MoveToMainMenu(waitTime));
    }

	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator MoveToMainMenu(float time)
    {
        yield return new WaitForSeconds(time);
        StartApp.StartAppWrapper.showAd();
        StartApp.StartAppWrapper.loadAd();
        SceneManager.LoadScene("MainMenu");
    }
}
