/*
 * Handles taps on a one-tile cell. The black tile of the touchable row scores one point, while an
 * empty cell or a bomb ends the round.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PianoTile : MonoBehaviour, IPointerDownHandler {
	bool emptyTile;
	TilesRow row;
	Animation anim;
	public GameObject sparkle;
	bool isBomb;
	public Image imgInsideTile;
	public Image bombImg;
	public GameObject touchEffect, scoreText;
	// Use this for initialization
	void Start () {
		row = transform.parent.GetComponent<TilesRow>();
		anim = GetComponent<Animation>();
	}
	public void SetEmpty(bool empty){
		emptyTile = empty;
		if(empty){
			GetComponent<Image>().color = new Color(0,0,0,0);
			imgInsideTile.enabled = false;
		}
	}
	public void SetBomb(){
		isBomb = true;
		imgInsideTile.enabled = false;
		bombImg.enabled = true;
	}
	public void PlayFailedAnimation(){
		anim.Play("Fail");
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		// A black tile on a row that is not yet touchable ignores the tap.
		if(!emptyTile && !isBomb){
		if(row.IsTouchable()){
		row.Completed(0);
		anim.Play("Complete");
		touchEffect.SetActive(true);
		touchEffect.GetComponent<Animation>().Play();
		Instantiate(sparkle,transform);
		scoreText.SetActive(true);
		scoreText.GetComponent<Animation>().Play();
		}
		}else if(Time.deltaTime != 0){
		anim.Play("Fail");
		row.Failed();
		}
	}
}
