/*
 * Drives one song row in the list, showing its title, album, number and reward badge and passing
 * clicks to the shared MainMenuController. Favourites live in PlayerPrefs under "fav" plus the
 * song index, and SetController and SetSong must run before any click, since every handler reads
 * controller or songNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongButton : MonoBehaviour {
    int songNumber;
    public Text titleText = null;
    public Text albumText = null;
    public Text numberText = null;
    public GameObject rewardedImage = null;
    bool rewardedSong = false;

    MainMenuController controller;
    bool inFavorites = false;

    public Toggle favoriteToggle = null;

    public Button sampleBtn = null;

    public void SetTitle(string title)
    {
        titleText.text = title;
    }
    public void SetAlbum(string album)
    {
        albumText.text = album;
    }
    public void SetRewarded(bool on)
    {
        rewardedSong = on;
        if (on)
        {
            rewardedImage.SetActive(true);
        }
        else
        {
            rewardedImage.SetActive(false);
        }
    }
    public void SetFavorite(bool fav)
    {
        inFavorites = fav;
        favoriteToggle.isOn = fav;
    }

    /// <summary>
    /// Acts only when the toggle no longer matches inFavorites, then flips the saved flag by
    /// reading PlayerPrefs rather than the toggle, and always has the controller refresh its
    /// favourites.
    /// </summary>
    public void ChangeToggleValue()
    {
        if(inFavorites != favoriteToggle.isOn)
        {
            if(PlayerPrefs.GetInt("fav"+songNumber, 0) == 0)
            {
                inFavorites = true;
                AddToFavorites();
            }
            else
            {
                inFavorites = false;
                RemoveFromFavorites();
            }
        }
        controller.RefreshFavorites();
        
    }

    public void AddToFavorites()
    {
        PlayerPrefs.SetInt("fav" + songNumber, 1);
        
        Debug.Log("Saved to favorites!");
    }

    public void RemoveFromFavorites()
    {
        PlayerPrefs.SetInt("fav" + songNumber, 0);
        Debug.Log("Removed from favorites!");
    }

    /// <summary>
    /// Sets only the shown label; PlayerPrefs keys use the index from SetSong.
    /// </summary>
    public void SetNumber(int number)
    {
        numberText.text = string.Empty + number;
    }

    public void PlaySample()
    {
        controller.PlaySample(songNumber, sampleBtn);
    }

    public void SetController(MainMenuController controller)
    {
        this.controller = controller;
    }

    public void SetSong(int song)
    {
        songNumber = song;
    }

    public void LoadGameScene()
    {
        PlayerPrefs.SetInt("currentSong", songNumber);
        if (!rewardedSong)
        {
              controller.SelectMode();
        }
        else
        {
            // CanPlay is 2 when unset, so starts go 2, 1, 0 and the third reward-song start
            // requests a rewarded ad; nothing here raises it again.
            if (PlayerPrefs.GetInt("CanPlay", 2) <= 0)
            {
                controller.ShowRewardedAd();
            }
            else
            {
                controller.SelectMode();
                int count = PlayerPrefs.GetInt("CanPlay", 2);
                count--;
                PlayerPrefs.SetInt("CanPlay",count) ;
            }
        }
    }
}
