/*
 * One tappable item in the hidden-object scene: a PackedSprite frame plus a BoxCollider kept at
 * the same size, so the controller's raycasts match what is drawn. The controller calls addGraphic
 * while building items and tweakDimensions and rememberGlobalScaleFactor while scaling them.
 * During play it calls HideMe, ShowMe and doHintAnimation, and Update flashes the sprite while a
 * hint runs.
 */
using UnityEngine;

public class HiddenThing : MonoBehaviour {
	
	
	protected bool _isFound = false;
	public string itemname;
	public int number;
	public int price;
	public int myWidth;
	public int myHeight;
	public float myScaleX;
	public float myScaleY;
	
	public bool isMaskLayer;
	
	PackedSprite spr;
	BoxCollider box;
	
	private float hintTimer = 0;
	public bool showingHintAnimation = false;
	
	public HiddenThing(){
		
	}
	
	
	public void HideMe(){
		if(spr) spr.Hide(true);
		_isFound = true;
		showingHintAnimation = false;
	}
	
	public void ShowMe(){
		if(spr) spr.Hide (false);
		_isFound = false;
		showingHintAnimation = false;
	}
	
	public bool isFound(){
		return _isFound;
	}
	
	public void doHintAnimation(){
		hintTimer = Time.time;
		showingHintAnimation = true;
	}
	
	public void Update(){
		
		if(showingHintAnimation){
			
			float timeSinceStart = Time.time - hintTimer;
			
			if(timeSinceStart >= 3.0f){	//three seconds
				showingHintAnimation = false;
				spr.Hide (false);
			}
			else{
				// Hidden in even quarter-seconds and shown in odd ones. At 0.6 s the quotient is
				// 2, so the item is hidden; at 3 s it ends visible.
				spr.Hide((int)(timeSinceStart/0.25) % 2 == 0);	//flash this item every quarter second
			}
		}
	}
	
	public bool containsPoint(Vector2 p, Camera cam){
		
		
		spr = this.GetComponent<PackedSprite>();
		
		// Measures the point from the screen centre. It is accepted when it lies less than myWidth
		// horizontally and myHeight vertically from the scaled center, compared as squares so no
		// square roots are needed.
		Vector3 screenPoint = new Vector3(p.x - (Screen.width/2), p.y - (Screen.height/2), 0);
		Vector3 center = new Vector3(this.transform.localPosition.x * myScaleX, this.transform.localPosition.y * myScaleY);
		
		if(itemname == "Compass"){
			print ("CENTER "+itemname+" "+center);
			print ("MOUSE "+screenPoint);
		}
		
		float deltax2 = (screenPoint.x - center.x)*(screenPoint.x - center.x);
		float deltay2 = (screenPoint.y - center.y)*(screenPoint.y - center.y);
		float width2 = myWidth*myWidth;
		float height2 = myHeight*myHeight;
		return (deltax2 < width2) && (deltay2 < height2);
	}
	
	public void addGraphic(int num, int w, int h){
		
		spr = this.GetComponent<PackedSprite>();
		
		if(spr){
			spr.Setup(w, h);
			// The GUI layer lets the item fall under the GUI camera's culling mask, which the
			// controller raycasts with.
			this.gameObject.layer = LayerMask.NameToLayer("GUI");
			spr.PlayAnim("main");
			spr.SetCurFrame(translateItemFrame(num));
			// Depth 60 - num, the same value Start uses for z, gives each item its own depth.
			spr.offset = new Vector3(0,0,60-num);
			
			
			this.myWidth = w;
			this.myHeight = h;
			
		}
		
		// Without a sprite, myWidth and myHeight keep their earlier values (0 by default), and the
		// collider gets that size.
		box = this.GetComponent<BoxCollider>();
		box.size = new Vector3(myWidth, myHeight, 1);
	}
	
	public void tweakDimensions(int w, int h){
		if(spr){
			spr.SetSize(w, h);
			this.myWidth = w;
			this.myHeight = h;
			box = this.GetComponent<BoxCollider>();
			box.size = new Vector3(myWidth, myHeight, 1);
		}
	}
	
	public void rememberGlobalScaleFactor(float xscale, float yscale){
		myScaleX = xscale;
		myScaleY = yscale;
	}
	
	public int translateItemFrame(int index){
		return index;
	}
}
