/*
 * Runs one round of play. Start reads the mode and song, builds six rows from the song's loop and
 * freezes time until the first tap. The rows sit in a six-slot ring: currentFirstRow is the
 * lowest, currentLastRow the highest and currentTouchableRow the one that takes taps. Update
 * scrolls every row down and ends the round when an unfinished row passes the losing line. It also
 * recycles rows that leave the screen into new rows on top. Each loop value encodes a row: value %
 * 10 is the black column and value / 10 + 1 the length in tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PianoTilesController : MonoBehaviour {
	private Song song;
	/// <summary>
	/// posInLoop starts at -1, so after the six starting rows it points at loop[5], the last entry
	/// used.
	/// </summary>
	private int score, posInLoop = -1;
	private int[] loop;
	private float[] speeds;
	/// <summary>
	/// speeds[0] is the starting speed, speeds[1] is added each time the loop wraps, and speeds[2]
	/// is the cap.
	/// </summary>
	private float tileHeight = 150f, currentSpeed, invisiblePosition, losingPosition, timeTrial = 30f;
	private TilesRow[] rows = new TilesRow[6];
	private int currentTouchableRow, currentFirstRow, currentLastRow;
	private bool running;
	private int currentSong;
	public bool testMode, addedBomb;
	private bool bombMode, trialMode;
	private int mode;

	[Header("Tile Prefabs")]
	public GameObject tile;
	[Header("Tile Prefabs")]
	public GameObject row, startText, multiTile;
	[Header("UI Variables")]
	public UIController uiController;
	public GameObject input;
	[Header("Ads")]
	public InterstitialAds interAds;
	// Use this for initialization
	void Start () {
		if(testMode){
			song = GameObject.FindGameObjectWithTag("Song").GetComponent<Song>();
		}else{
			mode = PlayerPrefs.GetInt("mode", 0);
			if(mode == 1){
				trialMode = true;
			}
			if(mode == 2){
				bombMode = true;
			}
			MusicList list = (MusicList)Resources.Load("ListOfMusic", typeof(MusicList));
			currentSong = PlayerPrefs.GetInt("currentSong", 0);
			song = Instantiate(Resources.Load("Songs/" + list.song[currentSong], typeof(Song))) as Song;
			uiController.SetSongTitle(list.songName[currentSong]);
            // The best score is stored per song and mode, such as "song3m2".
            uiController.SetBestScore(PlayerPrefs.GetInt("song" + currentSong + "m" + mode, 0));
		}
		loop = song.GetLoop();
		speeds = song.GetSpeeds();
		// Needs at least six loop entries. A value of 21 gives column 1 and a three-tile row.
		for(int i = 0; i < rows.Length; i++){
			GameObject newRow = Instantiate(row,transform);
			newRow.transform.name = "row" + i;
			newRow.GetComponent<RectTransform>().localPosition = CalculateRowPosition(i+1);
			if(i == 0){
				newRow.GetComponent<TilesRow>().CreateFirstRow(this, loop[i]%10, loop[i]/10+1);
			}else{
				newRow.GetComponent<TilesRow>().CreateRow(this, loop[i]%10, loop[i]/10+1);
			}
			rows[i] = newRow.GetComponent<TilesRow>();
			posInLoop++;
		}
		rows[currentTouchableRow].SetTouchable(true);
		// With 150-high tiles, these come to -300 and -375.
		invisiblePosition = -4f*(tileHeight/2f);
		losingPosition = -5f*(tileHeight/2f);
		currentLastRow = rows.Length - 1;
		Time.timeScale = 0;
		currentSpeed = speeds[0];
		if(trialMode){
			currentSpeed = speeds[2];
			uiController.EnableTimeBar();
		}
	}
	/// <summary>
	/// The first call starts the song and the trial timer and schedules Failed for half a second
	/// after the clip ends. A bomb row returns true from SetTouchable, so it is skipped by
	/// recursing with no score.
	/// </summary>
	public void GetNext(int addScore){
		if(!running){
			song.PlaySong();
			Time.timeScale = 1;
			uiController.HideBottomPanel();
			running = true;
			Debug.Log("Song Length:" + song.GetClip().length);
			Invoke("Failed",song.GetClip().length + 0.5f);
		}
	
		if(addScore>0){
			score += addScore;
			uiController.SetScore(score);
		}
		rows[currentTouchableRow].SetTouchable(false);
		currentTouchableRow++;
		if(currentTouchableRow > rows.Length-1){
			currentTouchableRow = 0;
		}
		if(rows[currentTouchableRow].SetTouchable(true)){
			GetNext(0);
		}
	}
	// Update is called once per frame
	void Update () {
		if(running){
			if(trialMode){
				timeTrial -= Time.deltaTime;
				uiController.UpdateTimeBar(timeTrial);
				if(timeTrial <= 0){
					Failed();
				}
			}
			for(int i = 0; i < rows.Length; i++){
			rows[i].transform.Translate(0,-currentSpeed*Time.deltaTime,0);	}
		}
		// For a one-tile row the losing line is -300, which comes before the removal line at -375.
		// A missed row therefore ends the round before it is recycled, while completed rows and
		// bomb rows pass.
		if(rows[currentFirstRow].GetComponent<RectTransform>().localPosition.y <= losingPosition + rows[currentFirstRow].GetLength()*tileHeight/2f){
			Debug.Log(rows[currentFirstRow].GetComponent<RectTransform>().localPosition.y);
			if(running && !rows[currentFirstRow].IsCompleted()){
				running = false;
				CancelInvoke("Failed");
				song.StopSong();
				StartCoroutine(MoveUp());
			}
		}
		if(rows[currentFirstRow].GetComponent<RectTransform>().localPosition.y <= invisiblePosition - rows[currentFirstRow].GetLength()*tileHeight/2f){
			Destroy(rows[currentFirstRow].gameObject);
			posInLoop++;
			if(posInLoop > loop.Length - 1){
				posInLoop = 0;
				// Each full pass through the loop raises the speed by speeds[1], up to speeds[2].
				currentSpeed = Mathf.Min(currentSpeed+speeds[1],speeds[2]);
			}
			int availableSpace = loop[posInLoop]/10+1;
			GameObject newRow = Instantiate(row,transform);
			newRow.transform.name = "row" + posInLoop;
			newRow.GetComponent<RectTransform>().sizeDelta = new Vector2(0,tileHeight*availableSpace);
			// Sets the new row's centre half of both heights above the last row. A two-tile row
			// after a one-tile row at 450 goes to 450 + 3 * 75 = 675, so the edges meet.
			newRow.GetComponent<RectTransform>().localPosition = new Vector3(0,rows[currentLastRow].transform.localPosition.y + (availableSpace + rows[currentLastRow].GetLength())*tileHeight/2f,0);
			// In bomb mode, one-tile entries go through CreateBombRow with the raw value, which
			// equals the column when it is below 10.
			if(bombMode && availableSpace == 1){
				newRow.GetComponent<TilesRow>().CreateBombRow(this, loop[posInLoop]);
			}else{
				newRow.GetComponent<TilesRow>().CreateRow(this, loop[posInLoop]%10, availableSpace);
			}
			// The freed slot becomes the top row, and the lowest row moves one slot on, wrapping
			// at six.
			currentLastRow = currentFirstRow;
			rows[currentLastRow] = newRow.GetComponent<TilesRow>();
			currentFirstRow++;
			if(currentFirstRow > rows.Length - 1){
				currentFirstRow = 0;
			}
		}
	}
	public void Failed(){
		// Failed can come from the scheduled call, the trial timer or a tile, so any pending
		// scheduled call is cancelled first.
		CancelInvoke("Failed");
		input.SetActive(false);
		running = false;
		song.StopSong();
		StartCoroutine(ShowGameOver());
	}
	/// <summary>
	/// Scrolls all rows back up until the missed row reaches its target. Then it removes the
	/// overshoot so the row sits exactly there before its fail animation plays.
	/// </summary>
	IEnumerator MoveUp() {
		input.SetActive(false);
		// The target is the lowest slot at -225, raised by half the extra length, so a two-tile
		// row stops at -150.
		float positionY = CalculateRowPosition(0).y + (rows[currentFirstRow].GetLength()-1)*tileHeight/2f;
		while (rows[currentFirstRow].GetComponent<RectTransform>().localPosition.y < positionY) {
			for(int i = 0; i < rows.Length; i++){
			rows[i].transform.Translate(0,6*Time.deltaTime,0);
			}	
			yield return null;
		}
		rows[currentFirstRow].PlayFailedAnimation();
		float difference = rows[currentFirstRow].GetComponent<RectTransform>().localPosition.y - positionY;
		for(int i = 0; i < rows.Length; i++){
		rows[i].GetComponent<RectTransform>().localPosition = rows[i].GetComponent<RectTransform>().localPosition - new Vector3(0,difference,0);
		}
		StartCoroutine(ShowGameOver());
	}

	/// <summary>
	/// Gives the centre of slot p counted from the bottom as (2p - 3) * 75, so 0 gives -225 and 1
	/// gives -75.
	/// </summary>
	public Vector2 CalculateRowPosition(int posY){
		return new Vector2(0,(-3+posY*2)*tileHeight/2f);
	}
	IEnumerator ShowGameOver(){
		yield return new WaitForSeconds(1f);
		interAds.ShowInter();
		// After the round, the song replays as background only if music is enabled in the menu.
		if(PlayerPrefs.GetInt("bMusic", 1) == 1){
			song.PlaySong();
		}
		uiController.ShowGameOver(score,currentSong, mode);
	}
}
