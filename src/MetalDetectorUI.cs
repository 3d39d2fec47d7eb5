/*
 * Draws a four-bar meter: gotoAndStop activates the first frame bars and hides the rest.
 */
using UnityEngine;

public class MetalDetectorUI : MonoBehaviour {

	public GameObject[] bars;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// For example, frame 2 shows bars 0 and 1; needs at least four bars.
	/// </summary>
	public void gotoAndStop(int frame){

		for (int i = 0; i < 4; i++){
			
			if (i > frame-1){
				bars[i].SetActive(false);
			}else{
				bars[i].SetActive(true);
			}

		}

	}

}
