/*
 * Parallel song arrays, indexed by song number in menu and game.
 */
using UnityEngine;

public class MusicList : MonoBehaviour {
	public string[] songName;
	public string[] song;
	public string[] albumName;
        public bool[] rewardedAds;
}
