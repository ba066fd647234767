/*
 * Builds the main menu and answers its buttons. Start fills two song lists from the MusicList
 * resource, one per tab, shows the total score and picks a random background track. Each preview
 * loads a Song prefab from Resources, keeps only its clip and destroys the instance before the
 * next one loads. Choices are saved in PlayerPrefs: "bMusic" is also read by the game scene, and
 * "mode" is written just before GameScene is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour {
	public RewardedVideo videoAds;
	public GameObject privacyPanel;
	public GameObject aboutPanel;
	public GameObject adsMessage;
	public GameObject button, scrollView, scrollViewFavorites;
	public Text totalScoreText;
	public ScrollRect scrollRect;
	/// <summary>
	/// Loaded in Start. Its parallel arrays are indexed by the song number that each button passes
	/// back to PlaySample.
	/// </summary>
	MusicList listOfMusic;
	public GameObject noAdPanel, exitPanel,selectMode, settings;
	public AudioSource sample, backgroundMusic;
	BannerAds ads;
	bool modeSelectionOn;
	/// <summary>
	/// The Song instance whose clip was last read. Any previous instance is destroyed before a new
	/// one is loaded.
	/// </summary>
	Song song;
	/// <summary>
	/// Seconds since the last preview started. Only PlaySample resets it.
	/// </summary>
	float samplePlayingTime;
	public Toggle musicControl;
	Button currentSampleButton;
	public Button tabSongsBtn, tabFavBtn;

	// Use this for initialization
	void Start () {
		ads = GetComponent<BannerAds>();
		listOfMusic = (MusicList)Resources.Load("ListOfMusic", typeof(MusicList));
		// Each song gets two buttons with the same index, one in the songs list and one in the
		// favorites list. The favorites copy starts unmarked; FavoritesManagerFavorite shows and
		// marks it when that list is enabled.
		for(int i = 0; i < listOfMusic.songName.Length; i++){
			SongButton btn = Instantiate(button,scrollView.transform).GetComponent<SongButton>();
			SongButton btnFav = Instantiate(button,scrollViewFavorites.transform).GetComponent<SongButton>();
			btn.SetTitle(listOfMusic.songName[i]);
			btn.SetAlbum(listOfMusic.albumName[i]);
			btn.SetRewarded(listOfMusic.rewardedAds[i]);
			btn.SetSong(i);
			btn.SetNumber(i+1);
			btn.SetController(this);
			btnFav.SetTitle(listOfMusic.songName[i]);
			btnFav.SetAlbum(listOfMusic.albumName[i]);
			btnFav.SetRewarded(listOfMusic.rewardedAds[i]);
			btnFav.SetSong(i);
			btnFav.SetNumber(i+1);
			btnFav.SetController(this);
			btnFav.SetFavorite(false);
		}
		totalScoreText.text = PlayerPrefs.GetInt("totalScore", 0).ToString();
		// The integer Random.Range excludes its upper bound, so 12 songs give an index from 0 to
		// 11.
		int songNumbr = Random.Range(0,listOfMusic.songName.Length);
		song = Instantiate(Resources.Load("Songs/" + listOfMusic.song[songNumbr], typeof(Song))) as Song;
		backgroundMusic.clip = song.GetClip();
		backgroundMusic.loop = true;
		if(PlayerPrefs.GetInt("bMusic", 1) == 1){
			backgroundMusic.Play();
			musicControl.isOn = true;
		}else{
			musicControl.isOn = false;
		}
		// Only the clip stays on backgroundMusic, so the Song instance can go once its clip is
		// read.
		Destroy(song.gameObject);
		// Marks the favorites in the main list. The favorites list refreshes itself through
		// OnEnable.
		scrollView.GetComponent<FavoritesManagerSong>().Refresh();
	}
	public void RefreshFavorites(){
		scrollViewFavorites.GetComponent<FavoritesManagerFavorite>().Refresh();
	}
	/// <summary>
	/// Re-enables the previous preview button and locks the new one, so the preview playing now
	/// cannot be restarted from its own button.
	/// </summary>
	public void PlaySample(int songNumber, Button btn){
		if(currentSampleButton != null){
			currentSampleButton.interactable = true;
		}
		currentSampleButton = btn;
		currentSampleButton.interactable = false;
		Debug.Log(songNumber);
		if(song != null){
			Destroy(song.gameObject);
		}
		song = Instantiate(Resources.Load("Songs/" + listOfMusic.song[songNumber], typeof(Song))) as Song;
		sample.clip = song.GetClip();
		samplePlayingTime = 0;
		backgroundMusic.Pause();
		sample.Play();
	}
	public void SelectMode(){
		modeSelectionOn = true;
		selectMode.SetActive(true);
	}
	public void ChangeTabs(bool songTab){
		if(songTab){
			scrollView.SetActive(true);
			scrollViewFavorites.SetActive(false);
			tabSongsBtn.interactable = false;
			tabFavBtn.interactable = true;
			scrollRect.content = scrollView.GetComponent<RectTransform>();
		}else{
			scrollView.SetActive(false);
			scrollViewFavorites.SetActive(true);
			tabSongsBtn.interactable = true;
			tabFavBtn.interactable = false;
			scrollRect.content = scrollViewFavorites.GetComponent<RectTransform>();
		}
	}
	// Update is called once per frame
	void Update () {
		samplePlayingTime += Time.deltaTime;
		// Once past ten seconds this runs every frame until the next PlaySample resets the timer.
		// The button stays enabled and the background track keeps being unpaused.
		if(samplePlayingTime > 10){
			sample.Stop();
			if(currentSampleButton != null){
				currentSampleButton.interactable = true;
			}
			backgroundMusic.UnPause();
		}
		// Escape closes the mode panel if it is open; otherwise it opens the exit prompt.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(modeSelectionOn){
				modeSelectionOn = false;
				selectMode.SetActive(false);
			}else{
				exitPanel.SetActive(true);
			}
		}
	}
	public void OnCancelExit(){
		exitPanel.SetActive(false);
	}
	public void OnExit(){
		Application.Quit();
	}
	public void OnAdsOkClick(){
		noAdPanel.SetActive(false);
	}
	void OnDestroy(){
		ads.Hide();
	}
	/// <summary>
	/// PianoTilesController reads this value back and treats 1 as time trial and 2 as bomb mode.
	/// </summary>
	public void ModeButtonPressed(int i){
        PlayerPrefs.SetInt("mode", i);
        SceneManager.LoadScene("GameScene");
	}
	public void CloseModePanel(){
		modeSelectionOn = false;
		selectMode.SetActive(false);
	}
	public void OpenSettings(){
		settings.SetActive(true);
	}
	public void CloseSettings(){
		settings.SetActive(false);
	}
	/// <summary>
	/// Saves the toggle under "bMusic", the key that Start and the game-over screen check before
	/// playing music.
	/// </summary>
	public void MusicController(){
		if(!musicControl.isOn){
            PlayerPrefs.SetInt("bMusic", 0);
			backgroundMusic.Stop();
		}else{
            PlayerPrefs.SetInt("bMusic", 1);
            backgroundMusic.Play();
		}
	}
	public void MoreBtn(){
		Application.OpenURL("https://play.google.com/store/apps/developer?id=SelviVan");
	}
	public void RateBtn(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.selvivan.malumapiano");
	}
	/// <summary>
	/// Builds an Android ACTION_SEND intent with a plain-text subject and body and starts it from
	/// Unity's current activity. It only works on Android.
	/// </summary>
	public void OnShareBtn () {
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "Maluma Piano Game");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "Download the game:https://play.google.com/store/apps/details?id=com.selvivan.malumapiano");
		
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);
	}
	public void OnShowAd(){
		adsMessage.SetActive(false);
		// When ShowAds returns false, noAdPanel is shown; OnAdsOkClick closes it.
		if(!videoAds.ShowAds()){
			noAdPanel.SetActive(true);
		}
	}
	public void OnDontShowAd(){
		adsMessage.SetActive(false);
	}
	public void ShowRewardedAd(){
		adsMessage.SetActive(true);
	}
	/// <summary>
	/// The privacy and about panels replace settings while open, and their exit handlers bring
	/// settings back.
	/// </summary>
	public void OnPrivacy(){
		privacyPanel.SetActive(true);
		settings.SetActive(false);
	}
	public void OnAbout(){
		settings.SetActive(false);
		aboutPanel.SetActive(true);
	}
	public void OnAboutExit(){
		settings.SetActive(true);
		aboutPanel.SetActive(false);
	}
	public void OnPrivacyExit(){
		settings.SetActive(true);
		privacyPanel.SetActive(false);
	}
}
