/*
 * Moves the object it is on along its own up axis at speed units per second, copying each frame
 * the rotation of Camera2 if that camera is enabled, or of the current character's camera
 * otherwise. Once the travel adds up to distance, it destroys the object; at 10 and 2 that takes
 * about five seconds.
 */
using UnityEngine;

public class FloatingText : MonoBehaviour {

	public float distance = 10;
	public float speed = 2;
	public bool rotate = true;
	
	float currentDistance;
	Camera cam2;
    GlobalDataModel globalDataModel;
	// Use this for initialization
	void Start () {
        cam2 = GameObject.Find( "Camera2" ).camera;
        globalDataModel = GameObject.Find( "Data Model/GlobalDataModel" ).GetComponent<GlobalDataModel>( );
	}
	
	// Update is called once per frame
	void Update () {
		if( currentDistance < distance )
		{
			transform.Translate( new Vector3(  0, speed * Time.deltaTime, 0 ) );
	
			if( rotate )
            {
                Camera currentCamera = cam2.enabled ? cam2 : globalDataModel.CurrentCharacter.playerCamera.camera;
				transform.rotation = currentCamera.transform.rotation;
            }
			
			currentDistance += speed * Time.deltaTime;
		}
		else {
			Destroy( gameObject );
		}
	}
}
