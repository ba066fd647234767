using UnityEngine;

public class FavoritesManagerFavorite : MonoBehaviour {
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
				t.gameObject.SetActive(false);
			}else{
				t.gameObject.SetActive(true);
				t.gameObject.GetComponent<SongButton>().SetFavorite(true);
			}
			i++;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
