/*
 * Email text field that, when it loses focus with overflowing single-line text, shows a shortened
 * prefix followed by "...". The full text is kept in realText and put back when focus returns. The
 * PositionCaret override scrolls the text sideways to keep the caret at the right margin. It also
 * decides how many characters the shortened form keeps, using the width of the dots measured in
 * Start.
 */
using UnityEngine;

public class UITextFieldEMail : UITextField
{
	protected string realText;
	protected float dotsWidth;
	protected int numShowStringChars = 0;

	#region MonoBehaviour implementation
	public override void Start()
	{
		// These are set before base.Start() so lost focus commits the text and calls LostFocus by
		// name on this script.
		commitOnLostFocus = true;
		scriptWithMethodToInvoke = this;
		methodToInvoke = "LostFocus";
		
		base.Start();
		
		// Measured as a difference so only the dots count: if "A..." is 30 wide and "A" is 10,
		// dotsWidth is 20.
		dotsWidth = spriteText.GetScreenWidth("A...") - spriteText.GetScreenWidth("A");
	}
	#endregion

	#region UITextField implementation
	public override void LostFocus()
	{
		// If LostFocus runs twice without GotFocus, the first saved full text is kept and not
		// overwritten by the shortened form.
		realText = realText ?? spriteText.Text;
		
		if (numShowStringChars > 0) 
		{
			// numShowStringChars is one less than the text length when overflow was first seen: 20
			// characters show as the first 19 plus "...".
			spriteText.Text = spriteText.Text.Substring(0, numShowStringChars) + "...";
			spriteText.transform.localPosition = origTextPos;
			
			PositionCaret(false);
			
			spriteText.ClippingRect = clientClippingRect;
		}
		
		base.LostFocus();
	}
	
	public override bool GotFocus()
	{
		if (numShowStringChars > 0) 
		{
			spriteText.Text = realText;
			PositionCaret(true);
		}
		// Cleared so the next LostFocus saves the text as it is then.
		realText = null;
		
		return base.GotFocus();
	}
	#endregion
	
	#region EZObject implementation
	protected override void PositionCaret(bool recur)
	{
		if (multiline) {
			base.PositionCaret(recur);
		}
		
		if (spriteText == null) {
			return;
		}

		if (caret == null) {
			PositionText(true);
			return;
		}
		
		float caretWidth = caretSize.x + caretOffset.x;
		Vector3 caretLocalPos = transform.InverseTransformPoint(spriteText.GetInsertionPointPos(spriteText.PlainIndexToDisplayIndex(insert)));
		float caretPos = caretLocalPos.x + caretWidth;
		
		if( recur )
		{
			float textWidth = spriteText.UnclippedBottomRight.x - spriteText.UnclippedTopLeft.x;
			float totalWidth = marginBottomRight.x - marginTopLeft.x;
			
			// The count is set once when text plus dots first overflows, kept while it still does,
			// and reset to 0 once it fits.
			if (textWidth + dotsWidth >= totalWidth) 
			{
				if (numShowStringChars == 0) 
				{
					numShowStringChars = Text.Length - 1;
				}
			}
			else 
			{
				numShowStringChars = 0;
			}
			
			// If text and caret fit, the text snaps back to its original position and placement
			// reruns without scrolling.
			if (textWidth + caretWidth <= totalWidth) 
			{
				if (!(spriteText.transform.localPosition.x == origTextPos.x))
				{
					spriteText.transform.localPosition = origTextPos;
					PositionCaret (false);
					spriteText.ClippingRect = clientClippingRect;
					return;
				}
			}
			else 
			{
				// Either branch shifts the text so the caret's right edge lands on
				// marginBottomRight.x: caretPos 12 with margin 10 shifts left by 2.
				if (caretPos < marginBottomRight.x) 
				{
					Vector3 posDelta = spriteText.transform.localPosition + Vector3.right * Mathf.Abs(marginBottomRight.x - caretPos);
					spriteText.transform.localPosition = posDelta;
					PositionCaret(false);
					spriteText.ClippingRect = clientClippingRect;
					return;
				}
				else if (caretPos > marginBottomRight.x) 
				{
					Vector3 posDelta = spriteText.transform.localPosition - Vector3.right * Mathf.Abs(marginBottomRight.x - caretPos);
					spriteText.transform.localPosition = posDelta;
					PositionCaret (false);
					spriteText.ClippingRect = clientClippingRect;
					return;
				}
			}
		}
		
		// The caret transition is stopped and restarted around the move.
		transitions[1].list[0].StopSafe();
		caret.transform.localPosition = caretLocalPos;
		transitions[1].list[0].Start();
		if (caret.animations.Length > 0) {
			caret.DoAnim(AutoSpriteBase.FRAME_ACTION.PLAY);
		}
		caret.ClippingRect = clientClippingRect;
	}
	#endregion
}
