/// <summary>
/// Holds everything needed to show one popup: its title, message, button labels with their matching
/// input handlers, and a handler to run on close; the constructor only stores each argument.
/// </summary>
public class PopupData
{
	public string title;
	public string message;
	public string[] buttonLabels;
	public BraveBexUtils.Action closeHandler;
	public EZInputDelegate[] buttonHandlers;

	public PopupData( string title, string message, string[] buttonLabels, BraveBexUtils.Action closeHandler, EZInputDelegate[] buttonHandlers )
	{
		this.title = title;
		this.message = message;
		this.buttonLabels = buttonLabels;
		this.closeHandler = closeHandler;
		this.buttonHandlers = buttonHandlers;
	}
} // end class - PopupData
