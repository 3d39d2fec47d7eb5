// Stand-in for the maker's attribute library (BraveBexMobile.Game.AFAttributes): items that apply attributes to other items.
namespace BraveBexMobile.Game.AFAttributes
{
	/// <summary>
	/// Raised by an attributable once it has finished applying (or refusing) an attribute.
	/// </summary>
	public delegate void AttributeApplicationHandler(IAFAttributeEventSender sender, bool applied, IAFAttribute attribute, IAFAttributable attributable);

	/// <summary>
	/// An attribute that an item carries and can hand to an attributable item.
	/// </summary>
	public interface IAFAttribute
	{
	}

	/// <summary>
	/// Something that reports the outcome of applying an attribute.
	/// </summary>
	public interface IAFAttributeEventSender
	{
		event AttributeApplicationHandler OnAttributeApplication;
	}

	/// <summary>
	/// An item that can take attributes; it reports through OnAttributeApplication when AcceptAttribute is done.
	/// </summary>
	public interface IAFAttributable : IAFAttributeEventSender
	{
		bool WillAcceptAttribute(IAFAttribute attribute);
		void AcceptAttribute(IAFAttribute attribute);
	}
}
