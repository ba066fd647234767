/*
 * Handles a hold tile. A press marks the row done without advancing play, and while held the
 * effect bar grows as the row scrolls down. Release scores one point per full 150-unit height the
 * bar covers. Only then does it ask the row to advance play.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MultiPianoTile : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	const float TILE_HEIGHT = 150f;
	bool emptyTile;
	TilesRow row;
	Animation anim, anim2;
	public RectTransform effect;
	public GameObject sparkle;
	public bool touched = false;
	Vector2 startPos;
	public Image ring;
	public GameObject touchEffect, scoreText, perfectText;
	// Use this for initialization
	void Start () {
		row = transform.parent.GetComponent<TilesRow>();
		anim = GetComponent<Animation>();
		anim2 = effect.GetComponent<Animation>();
	}
	public void SetEmpty(bool empty){
		emptyTile = empty;
		if(empty){
			GetComponent<Image>().color = new Color(0,0,0,0);
		}
	}
	// Update is called once per frame
	void Update () {
		if (touched){
			// The effect height is 150 plus the distance the row has moved since the press, capped
			// at the tile's own height. Moving 100 units gives 250.
			effect.sizeDelta = new Vector2 (0, Mathf.Min(GetComponent<RectTransform>().rect.height, (TILE_HEIGHT + startPos.y) - row.GetComponent<RectTransform>().localPosition.y));
		}
	}
	public void PlayFailedAnimation(){
		anim.Play("Fail");
	}
	public void OnPointerDown (PointerEventData eventData)
	{
		if(row.IsTouchable()){
			touched = true;
			startPos = row.GetComponent<RectTransform>().localPosition;
			row.Completed();
			touchEffect.SetActive(true);
			touchEffect.GetComponent<Animation>().Play();
		}
	}
	public void OnPointerUp (PointerEventData eventData)
	{
		if(touched){
		Debug.Log("Pressed Multi:" + transform.name);
		touched = false;
		// A 420-high effect gives floor(2.8) - 1 = 1, so Completed passes 1 + 1 = 2 points to
		// GetNext and the text shows "+2".
		int score = Mathf.FloorToInt(effect.rect.height/TILE_HEIGHT) - 1;
		row.Completed(score);
		ring.enabled = false;
		anim.Play("Complete");
		anim2.Play("Complete");
		GameObject spark = Instantiate(sparkle,transform);
		// Moves the sparkle up by the distance the row travelled, less half a tile.
		spark.transform.localPosition += new Vector3(0,startPos.y - row.GetComponent<RectTransform>().localPosition.y - 75,0);
		touchEffect.SetActive(false);
		scoreText.GetComponent<Text>().text = "+"+(score+1);
		// Perfect means the hold covered the row's full length in tiles.
		if(score == row.GetLength() - 1){
			perfectText.SetActive(true);
			perfectText.GetComponent<Animation>().Play();
		}
		scoreText.SetActive(true);
		scoreText.GetComponent<Animation>().Play();
		}
	}
}
