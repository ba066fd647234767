/*
 * Holds one song's tile loop, its three speed values and its audio. PianoTilesController reads the
 * loop and speeds and drives playback through it.
 */
using UnityEngine;

public class Song : MonoBehaviour {
	public int[] loop;
	public float[] speeds = new float[3];
	AudioSource song;
	void Start () {
		song = GetComponent<AudioSource>();
	}
	public void SetLoop(int[] loop){
		this.loop = loop;
	}
	/// <summary>
	/// Reads the AudioSource directly, so it works right after Instantiate, before Start has cached
	/// it; the menu reads clips this way.
	/// </summary>
	public AudioClip GetClip(){
		return GetComponent<AudioSource>().clip;
	}
	public void SetSpeeds(float[] speeds){
		this.speeds = speeds;
	}
	public void SetMusic(AudioClip clip){
		GetComponent<AudioSource>().clip = clip;
	}
	public int[] GetLoop(){
		return loop;
	}
	public float[] GetSpeeds(){
		return speeds;
	}
	public void PlaySong(){
		song.Play();
	}
	public void ChangeSpeed(){
		song.pitch = 2;
	}
	public void StopSong(){
		song.Stop();
	}
	public void PauseSong(){
		song.Pause();
	}
	public void UnPauseSong(){
		song.UnPause();
	}
}
