using UnityEngine;

public class Rotate : MonoBehaviour {

    public float x, y, z;
    
    Transform[] children;
    
	// Use this for initialization
	void Start () {
        children = transform.GetComponentsInChildren<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
        
        transform.Rotate(new Vector3(x,y,z) * Time.deltaTime);
        for (int i = 1;  i< children.Length; i++)
        {
            children[i].Rotate(new Vector3(x,y,z) * -Time.deltaTime);
        }
	}
}
