/// <summary>
///  A type of career that a spouse may have.    See Career.cs as well
/// </summary>
public class CareerType 
{
	/// <summary>
	/// Explicit values 0 to 5 let a career be stored or compared as an int.
	/// </summary>
	public enum eCareerType
	{
		COMPUTING=0,
		FINANCE=1,
		JEWELRY=2,
		WRITING=3,
		FASHION=4,
		ART=5,
	}
}
