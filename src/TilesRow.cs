/*
 * Builds one row of four columns and tracks whether it may be tapped and whether it is done. Tiles
 * report back through Completed and Failed, which forward to PianoTilesController.
 */
using UnityEngine;
using UnityEngine.Events;

public class TilesRow : MonoBehaviour {
	PianoTilesController controller;
	int blackTile, lengthInTiles = 1;
	bool canBeTouched, completed;
	public bool bombRow;
	/// <summary>
	/// Returns true only when a bomb row is made touchable, which tells GetNext to skip it.
	/// </summary>
	public bool SetTouchable(bool enabled){
		canBeTouched = enabled;
		if(bombRow && enabled){
			return true;
		}else{
			return false;
		}
	}
	public bool IsTouchable(){
		return canBeTouched;
	}
	public bool IsCompleted(){
		return completed;
	}
	/// <summary>
	/// Marks the row done without advancing. A hold tile calls this on press, so the row is not
	/// counted as missed while it is held.
	/// </summary>
	public void Completed(){
		completed = true;
	}
	/// <summary>
	/// Adds 1 + bonus points, so a plain tile, which passes 0, adds one.
	/// </summary>
	public void Completed(int bonus){
		completed = true;
		controller.GetNext(1 + bonus);
	}
	public float GetLength(){
		return lengthInTiles;
	}
	public void Failed(){
		controller.Failed();
	}
	public void CreateRow(PianoTilesController controller, int blackTilePos, int length){
		blackTile = blackTilePos;
		lengthInTiles = length;
		this.controller = controller;
		// Creates the children in column order 0 to 3, which PlayFailedAnimation relies on to find
		// the black tile by index.
		for(int i = 0; i < 4; i++){
			if(i != blackTilePos){
				GameObject newTile = Instantiate(controller.tile,transform);
				newTile.transform.name = "tile" + i;
				newTile.GetComponent<PianoTile>().SetEmpty(true);
			}else{
				// Rows longer than one tile put a hold tile in the black column.
				if(length > 1){
					GameObject tileMulti = Instantiate(controller.multiTile,transform);
					tileMulti.transform.name = "tile" + i;
					tileMulti.GetComponentsInChildren<RectTransform>()[0].sizeDelta = new Vector2(0,200);
				}else{
				GameObject newTile = Instantiate(controller.tile,transform);
				newTile.transform.name = "tile" + i;
				}
			}
		}
	}
	public void CreateBombRow(PianoTilesController controller, int blackTilePos){
		blackTile = blackTilePos;
		this.controller = controller;
		for(int i = 0; i < 4; i++){
			if(i != blackTilePos){
				GameObject newTile = Instantiate(controller.tile,transform);
				newTile.transform.name = "tile" + i;
				newTile.GetComponent<PianoTile>().SetEmpty(true);
			}else{
				GameObject newTile = Instantiate(controller.tile,transform);
				newTile.transform.name = "tile" + i;
				// Places a bomb with a 30% chance, but only if the previous bomb-row call placed
				// none. Any call without a bomb clears the flag, so two calls in a row never both
				// place one. A bomb row starts completed, so scrolling past it never ends the
				// round.
				if(controller.addedBomb == false && Random.Range(0f,1f)<0.3f){
					controller.addedBomb = true;
					bombRow = true;
					completed = true;
					newTile.GetComponent<PianoTile>().SetBomb();
				}else{
					controller.addedBomb = false;
				}
			}
		}
	}
	public void PlayFailedAnimation(){
		if(lengthInTiles > 1){
			GetComponentInChildren<MultiPianoTile>().PlayFailedAnimation();
		}else{
			GetComponentsInChildren<PianoTile>()[blackTile].PlayFailedAnimation();
		}
	}
	/// <summary>
	/// The starting row always uses single tiles, even when its length is above one, and puts the
	/// start text on the black tile.
	/// </summary>
	public void CreateFirstRow(PianoTilesController controller, int blackTilePos, int length){
		blackTile = blackTilePos;
		lengthInTiles = length;
		this.controller = controller;
		for(int i = 0; i < 4; i++){
			GameObject newTile = Instantiate(controller.tile,transform);
			newTile.transform.name = "tile" + i;
			if(i != blackTilePos){
				newTile.GetComponent<PianoTile>().SetEmpty(true);
			}else{
				Instantiate(controller.startText,newTile.transform);
			}
		}
	}
}
