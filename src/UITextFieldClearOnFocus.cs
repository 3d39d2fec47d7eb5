using UnityEngine;

public class UITextFieldClearOnFocus : UITextField
{
	// if the text isn't changed when focus is gained, then clear the text.
	protected string initialString;
	
	public override void Start()
    {
        initialString = spriteText.Text;
        AddFocusDelegate(ClearOnFocus);
		
        base.Start();
	}
    
    public void ClearOnFocus(UITextField field)
    {
        if ( spriteText.Text == initialString )
        {
            spriteText.Text = string.Empty;
        }
    }
}
