/*
 * Checks the main menu as a player meets it: the splash and its services, the song lists, music,
 * samples, reward songs gated by ads, the panels, settings and the banner. Menu waits out the
 * splash and returns the output of 'show'. Pref gives -1 for a missing key. Calling Host.Start
 * again restarts on the same data folder, which shows whether a choice was kept.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : PlayerTest
{
	/// <summary>
	/// Both lists hold one entry per song, named by index 0 to 2.
	/// </summary>
	const string Songs = "Canvas/ScrollView/Songs/", Favorites = "Canvas/ScrollView/Favorites/";

	/// <summary>
	/// The splash logs consent with a millisecond Unix time, which must fall within 5 s of the
	/// test's clock. Its ad shows only at 2 s, another then loads, and the menu scene follows.
	/// </summary>
	[Fact]
	public void SplashRecordsConsentShowsAdAndLoadsMenu()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		var said = Do("show");
		Assert.Contains("[StartApp] init", said);
		long consent = long.Parse(said.Split("consent pas=False at ")[1].Split(' ')[0]);
		Assert.InRange(consent, now - 5000, now + 5000);
		Assert.Contains("[StartApp] ad loaded", said);
		Assert.DoesNotContain("ad shown", Do("wait 1.9") + Scene);
		Assert.Contains("[StartApp] ad shown" + Environment.NewLine + "[StartApp] ad loaded", Do("wait 0.1", "show"));
		Assert.Equal("MainMenu", Scene);
	}

	/// <summary>
	/// The start-up output must show push set up, with its open handler and in-focus display.
	/// </summary>
	[Fact]
	public void PushIsSetUp()
	{
		var said = Do("show");
		Assert.Contains("[OneSignal] start YOUR_ONESIGNAL_APP_ID", said);
		Assert.Contains("handler HandleNotificationOpened", said);
		Assert.Contains("[OneSignal] in-focus display Notification", said);
	}

	/// <summary>
	/// Numbers run 1 to 3 in both lists, only song 1 wears the reward badge, and the list starts at
	/// position 1, the top.
	/// </summary>
	[Fact]
	public void ListsShowEverySongAndTheTotal()
	{
		PlayerPrefs.SetInt("totalScore", 42);
		Menu();
		foreach (var list in new[] { Songs, Favorites })
			for (int i = 0; i < 3; i++)
				Assert.Equal((i + 1).ToString(), TextAt(list + i + "/Number"));
		Assert.Equal("Night Rain", TextAt(Songs + "1/Title"));
		Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(i => Shown(Songs + i + "/RewardBadge")));
		Assert.Equal("42", TextAt("Canvas/TotalScore"));
		Assert.Equal(1f, At<ScrollRect>("Canvas/ScrollView").verticalNormalizedPosition);
	}

	/// <summary>
	/// Turning music off stops the looping menu music and saves bMusic 0. After a restart the music
	/// stays off and the toggle reads off, and turning it back on saves 1.
	/// </summary>
	[Fact]
	public void MusicToggleStopsPlaysAndIsRemembered()
	{
		Menu();
		var music = At<AudioSource>("BackgroundMusic");
		Assert.True(music.isPlaying && music.loop);
		Do("click Canvas/Settings", "click Canvas/SettingsPanel/Music", "click Canvas/SettingsPanel/Close");
		Assert.False(music.isPlaying || Shown("Canvas/SettingsPanel"));
		Assert.Equal(0, Pref("bMusic"));
		Host.Start();
		Menu();
		Assert.False(At<AudioSource>("BackgroundMusic").isPlaying || At<Toggle>("Canvas/SettingsPanel/Music").isOn);
		Do("click Canvas/Settings", "click Canvas/SettingsPanel/Music");
		Assert.True(At<AudioSource>("BackgroundMusic").isPlaying);
		Assert.Equal(1, Pref("bMusic"));
	}

	/// <summary>
	/// Song 2's sample started after song 0's locks only song 2's button, plays BlueSteps and
	/// pauses the menu music. After 10 s both return.
	/// </summary>
	[Fact]
	public void SamplePlaysTenSecondsThenMusicGoesOn()
	{
		Menu();
		Do("click " + Songs + "0/Sample");
		Do("click " + Songs + "2/Sample");
		Assert.True(At<Button>(Songs + "0/Sample").interactable);
		Assert.False(At<Button>(Songs + "2/Sample").interactable);
		Assert.Equal("BlueSteps", At<AudioSource>("Sample").clip.name);
		Assert.True(At<AudioSource>("Sample").isPlaying && At<AudioSource>("BackgroundMusic").isPaused);
		Do("wait 10.1");
		Assert.False(At<AudioSource>("Sample").isPlaying);
		Assert.True(At<Button>(Songs + "2/Sample").interactable && At<AudioSource>("BackgroundMusic").isPlaying);
	}

	/// <summary>
	/// The Favorites list shows a song only while its fav flag is 1. The chosen tab turns
	/// non-interactable, and the scroll view's content switches to that list. A favourite set in
	/// Songs survives a restart.
	/// </summary>
	[Fact]
	public void FavouritesAreAddedShownRemovedAndRemembered()
	{
		Menu();
		Do("click " + Songs + "1/Heart", "click Canvas/FavoritesTab");
		Assert.Equal(1, Pref("fav1"));
		Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(i => Shown(Favorites + i)));
		Assert.False(Shown("Canvas/ScrollView/Songs") || At<Button>("Canvas/FavoritesTab").interactable);
		Assert.Same(At<RectTransform>("Canvas/ScrollView/Favorites"), At<ScrollRect>("Canvas/ScrollView").content);
		Do("click " + Favorites + "1/Heart");
		Assert.Equal(0, Pref("fav1"));
		Assert.False(Shown(Favorites + "1"));
		Do("click Canvas/SongsTab");
		Assert.False(At<Toggle>(Songs + "1/Heart").isOn);
		Do("click " + Songs + "0/Heart");
		Host.Start();
		Menu();
		Assert.True(At<Toggle>(Songs + "0/Heart").isOn);
		Do("click Canvas/FavoritesTab");
		Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 2 }.Select(i => Shown(Favorites + i)));
	}

	/// <summary>
	/// Two openings of song 1's mode panel leave CanPlay at 0, so the third asks for an ad.
	/// Watching it sets CanPlay to 2 and reopens the panel.
	/// </summary>
	[Fact]
	public void RewardSongPlaysTwiceThenAsksForAnAd()
	{
		Menu();
		Do("click " + Songs + "1");
		Assert.True(Shown("Canvas/ModePanel"));
		Assert.Equal(1, Pref("currentSong"));
		Do("click Canvas/ModePanel/Close", "click " + Songs + "1", "click Canvas/ModePanel/Close", "click " + Songs + "1");
		Assert.Equal(0, Pref("CanPlay"));
		Assert.True(Shown("Canvas/AdMessage") && !Shown("Canvas/ModePanel"));
		Do("click Canvas/AdMessage/NoThanks");
		Assert.False(Shown("Canvas/AdMessage"));
		Do("click " + Songs + "1");
		Assert.Contains("[Ads] RewardedAd shown", Do("click Canvas/AdMessage/Watch"));
		Assert.Equal(2, Pref("CanPlay"));
		Do("click " + Songs + "1");
		Assert.True(Shown("Canvas/ModePanel"));
	}

	/// <summary>
	/// With ADS_NO_FILL set, Watch shows the no-ad panel and CanPlay stays 0.
	/// </summary>
	[Fact]
	public void WithNoAdReadyTheNoAdPanelShows()
	{
		Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
		PlayerPrefs.SetInt("CanPlay", 0);
		Menu();
		Do("click " + Songs + "1", "click Canvas/AdMessage/Watch");
		Assert.True(Shown("Canvas/NoAdPanel"));
		Assert.Equal(0, Pref("CanPlay"));
		Do("click Canvas/NoAdPanel/OK");
		Assert.False(Shown("Canvas/NoAdPanel"));
	}

	/// <summary>
	/// Escape first closes the mode panel, then opens the exit panel, which can cancel or quit.
	/// After a restart, Trial loads the game scene with mode 1.
	/// </summary>
	[Fact]
	public void ModeLoadsGameAndBackKeyClosesOrExits()
	{
		Menu();
		Do("click " + Songs + "0", "key escape");
		Assert.False(Shown("Canvas/ModePanel") || Shown("Canvas/ExitPanel"));
		Do("key escape", "click Canvas/ExitPanel/Cancel");
		Assert.False(Shown("Canvas/ExitPanel"));
		Do("key escape");
		Assert.True(Shown("Canvas/ExitPanel"));
		Assert.Contains("[Application] quit", Do("click Canvas/ExitPanel/Exit"));
		Assert.True(EngineHost.quit);
		Host.Start();
		Menu();
		Do("click " + Songs + "0", "click Canvas/ModePanel/Trial", "wait 0.1");
		Assert.Equal(("GameScene", 1), (Scene, Pref("mode")));
	}

	/// <summary>
	/// Settings pages replace the settings panel, and Back restores it. More and Rate open store
	/// links, and Share prints the Android send intent it starts.
	/// </summary>
	[Fact]
	public void PagesLinksAndShare()
	{
		Menu();
		Do("click Canvas/Settings", "click Canvas/SettingsPanel/About");
		Assert.True(Shown("Canvas/AboutPanel") && !Shown("Canvas/SettingsPanel"));
		Do("click Canvas/AboutPanel/Back", "click Canvas/SettingsPanel/Privacy");
		Assert.True(Shown("Canvas/PrivacyPanel") && !Shown("Canvas/SettingsPanel"));
		Do("click Canvas/PrivacyPanel/Back");
		Assert.True(Shown("Canvas/SettingsPanel") && !Shown("Canvas/PrivacyPanel"));
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", Do("click Canvas/SettingsPanel/More"));
		Assert.Contains("open https://play.google.com/store/apps/details?id=", Do("click Canvas/SettingsPanel/Rate"));
		var said = Do("click Canvas/SettingsPanel/Share");
		Assert.Contains("startActivity android.content.Intent setAction(ACTION_SEND) setType(text/plain) putExtra(EXTRA_SUBJECT,", said);
		Assert.Contains("putExtra(EXTRA_TEXT, Download the game:", said);
	}

	/// <summary>
	/// The banner shows at the bottom in the menu and hides once a mode loads the game.
	/// </summary>
	[Fact]
	public void BannerShowsInMenuAndHidesOnLeaving()
	{
		Assert.Contains("[Ads] banner shown at Bottom", Menu());
		Assert.Contains("[Ads] banner hidden", Do("click " + Songs + "0", "click Canvas/ModePanel/Classic", "wait 0.1"));
	}
}
