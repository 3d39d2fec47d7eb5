using UnityEngine;

///-------------V  a sprite which overrides AutoSprite.  I don't like how the AFMIcon is built, so 
///					for now will use a separate thing.
public class SelectionRingsSprite : AutoSpriteControlBase
{
	
	//------------V main structures
	[HideInInspector]
	public TextureAnim[] states = new TextureAnim[]
	{
		new TextureAnim("Texture"),
	};
	
	public EZTransitionList[] transitions = new EZTransitionList[]
	{
		new EZTransitionList(new EZTransition[] 
		{
			new EZTransition("Show"),
		}),
	};	
	
	//------------V default stuff (overriden from AcrionSprite)
	public override TextureAnim[] States
	{
		get	{ return states; }
		set {	   states = value; }
	}
	
	public override EZTransitionList GetTransitions(int index)
	{
		if(index >= transitions.Length)
		{
			return null;
		}

		return transitions[index];
	}
	
    public override EZTransitionList[] Transitions 
	{
        get	{    return transitions;    }
        set	{    transitions = value;   }
	}
	
	public override void InitUVs()
    {
        if (states[0].spriteFrames.Length > 0)
            frameInfo.Copy(states[0].spriteFrames[0]);
        base.InitUVs();
    }
	
	//-----------V api
	public void PulseRings()
	{
		transitions[0].list[0].Start();
	}
}
