/*
 * Updates the in-game score display and the game-over panel, including the song title, best score
 * and a 30-second time bar. ShowGameOver saves a best score for each song and mode under
 * "song"+level+"m"+mode, and keeps totalScore as the sum of those bests. The replay and home
 * buttons reload scenes, and the share button sends a screenshot through NativeShare.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

        


public class UIController : MonoBehaviour {

    public RectTransform bottomPanel = null;
    public Text scoreText = null;
    public Text songTitle = null;
    public Text bestScore = null;

    public GameObject input = null;

    public GameObject gameOverScreen = null;

    
    public Text gameOverScore = null;
    public Text gameOverBestScore = null;
    public Text gameOverSognTitle = null;

    public GameObject timeBar = null;
    public Image bar;

    public void ShowGameOver(int score, int level, int mode)
    {
        if (PlayerPrefs.GetInt("song" + level + "m" + mode, 0) < score)
        {
            // Swaps the old best for the new one inside the total: with an old best of 50, a new
            // score of 80 and a total of 300, the total becomes 300 - 50 + 80 = 330.
            PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore", 0) - PlayerPrefs.GetInt("song" + level + "m" + mode, 0) + score);
            PlayerPrefs.SetInt("song" + level + "m" + mode, score);

        }
        gameOverScore.text = score.ToString();
        gameOverBestScore.text += PlayerPrefs.GetInt("song" + level + "m" + mode, 0).ToString();
        input.SetActive(true);
        gameOverScreen.SetActive(true);
        timeBar.SetActive(false);
    }


    void Awake()
    {
        scoreText.text = "0";
    }

    public void EnableTimeBar()
    {
        timeBar.SetActive(true);
    }

    public void UpdateTimeBar(float time)
    {
        // Fill is time divided by 30, so a time of 15 gives 0.5; Unity clamps values above 30 to a
        // full bar.
        bar.fillAmount = time / 30;
    }


    public void SetSongTitle(string title)
    {
        songTitle.text += title;
        gameOverSognTitle.text = title;
    }

    public void SetBestScore(int score)
    {
        bestScore.text = "Best " + score;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetScore(int score)
    {
        scoreText.text = string.Empty + score;
        scoreText.GetComponent<Animation>().Play("ScoreUpdate");
    }

    public void HideBottomPanel()
    {
        bottomPanel.gameObject.SetActive(false);
    }

    public void OnReplayBtn()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnHomeBtn()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Copies the current screen into a texture, saves it as a PNG in persistent storage and frees
    /// the texture. It then shares the file with the saved total score in the message.
    /// </summary>
    public void OnShareBtn()
    {
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();

        string destination = Path.Combine(Application.persistentDataPath, "screenShot.png");
        File.WriteAllBytes(destination, dataToSave);
      
        Destroy(screenTexture);

        new NativeShare()
            .AddFile(destination)
            .SetSubject("Maluma Piano Game")
            .SetText("My total score is "+PlayerPrefs.GetInt("totalScore", 0)+"!Can you beat it? Download here: https://play.google.com/store/apps/details?id=com.selvivan.malumapiano")
            .Share();
    }
}
