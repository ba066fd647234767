/*
 * Resets the attached ScrollRect to the top when it first starts and each time it is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollToTop : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
	}

    void OnEnable()
    {
        GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
    }
}
