/*
 * Spawns floating labels: each displayFloatingText call creates a child object at the local offset
 * position and gives it a SpriteText styled from this component's fields, plus a FloatingText that
 * carries the motion settings and ends the label's life.
 */
using UnityEngine;

public class FloatingTextController : MonoBehaviour {
	
	public	TextAsset	font;
	public Material fontMaterial;
	public float speed = 2;
	public float distance = 10;
	public float size = 10;
	public Color color = Color.white;
	public Vector3 position = Vector3.zero;
    public bool rotate = true;

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void displayFloatingText( string text ) {
        // When no font is assigned, UIManager's default font is copied into the field and used on
        // later calls too.
        if ( font == null && UIManager.Exists( ) )
        {
            font = UIManager.instance.defaultFont;
        }
		
		GameObject textObject = new GameObject( "Floating Text" );
		textObject.transform.parent = transform;
		textObject.transform.localPosition = position;
		// The label copies this object's layer, so the cameras that draw the spawner also draw the
		// text.
		textObject.layer = gameObject.layer;
		SpriteText spriteText = textObject.AddComponent<SpriteText>( );
		spriteText.Text = text;
		spriteText.SetCharacterSize( size );
		spriteText.SetFont( font,fontMaterial );
		spriteText.SetColor( color );
		spriteText.SetAnchor( SpriteText.Anchor_Pos.Middle_Center );
		FloatingText floatingText = textObject.AddComponent< FloatingText >( );
		floatingText.speed = speed;
		floatingText.distance = distance;
		floatingText.rotate = rotate;
	}
}
