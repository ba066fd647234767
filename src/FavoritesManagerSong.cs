using UnityEngine;

public class FavoritesManagerSong : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	void OnEnable () {
		Refresh();
	}
	public void Refresh(){
		int i = 0;
		foreach(Transform t in transform){
			if(PlayerPrefs.GetInt("fav" + i, 0) == 0){
				t.gameObject.GetComponent<SongButton>().SetFavorite(false);
			}else{
				t.gameObject.GetComponent<SongButton>().SetFavorite(true);
			}
			i++;
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
