/*
 * After base initialisation, shrinks the panel to 95% of its current scale on screens whose aspect
 * ratio is below 1.4.
 */
using UnityEngine;

public class TutorialPanel : AFUIPanel 
{
	
	public override void Init()
	{
		base.Init() ;

		if(Camera.main.aspect <  1.400f)
		{
			transform.localScale *= 0.95f;
		}
		
		
	}
}
