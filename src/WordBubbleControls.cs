/*
 * Each frame, points the object's forward axis along the line from the active camera to the
 * object. Both scene references are looked up once in Awake; if either is missing, the object
 * never turns.
 */
using UnityEngine;

public class WordBubbleControls : MonoBehaviour{
	Transform thisTransform;
	private GlobalDataModel globalDataModel;
	private HouseGame houseGame;
	
	void Awake()
	{
		thisTransform = this.transform;

		GameObject houseGamePlayModule 	= GameObject.Find("HouseGame");
		if(houseGamePlayModule != null)
		{
			houseGame 	= houseGamePlayModule.GetComponent<HouseGame>();
		}
		
		GameObject DataModel = GameObject.Find("Data Model/GlobalDataModel");
		if(DataModel != null)
		{
			globalDataModel = DataModel.GetComponent<GlobalDataModel>();
		}
	}
	
	void Update()
	{
		if(houseGame != null && globalDataModel != null)
		{
			// Uses cam2 while it is enabled, otherwise the current character's camera.
			Camera cam      = houseGame.cam2.enabled == true ? houseGame.cam2 : globalDataModel.CurrentCharacter.playerControls.cam;
			Vector3 forward = thisTransform.position - cam.transform.position;
			thisTransform.forward = forward.normalized;
		}
	}
}
