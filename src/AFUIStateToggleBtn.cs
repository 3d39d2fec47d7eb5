using UnityEngine;

public class AFUIStateToggleBtn : UIStateToggleBtn
{
	[SerializeField]
	protected bool _ignoreInput = false; //Defines whether a font state swapping button should check to see if it has been swapped already and should swap back.
	[SerializeField]
	protected bool _preferInputDelegate = false;

	public override void OnInput( ref POINTER_INFO ptr )
	{
		if( deleted )
			return;
		if( !m_controlIsEnabled || IsHidden() )
		{
			base.OnInput( ref ptr );
			return;
		}
		if( _preferInputDelegate && inputDelegate != null )
		{
			inputDelegate( ref ptr );
		}
		else
		{
			int startingStateIndex = curStateIndex;
			base.OnInput( ref ptr );
			if( ptr.evt == whenToInvoke && _ignoreInput && startingStateIndex != curStateIndex )
			{
				SetToggleState( startingStateIndex, true );
			}
		}
	}
}
