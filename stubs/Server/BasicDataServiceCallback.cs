// Stand-in for the maker's web-service client callback type (BraveBexMobile.WebServices).
namespace BraveBexMobile.WebServices
{
	/// <summary>
	/// Answer of a data-service call that returns nothing but its outcome: 0 (eBraveBexError.NO_ERROR) on success,
	/// otherwise an eBraveBexError value.
	/// </summary>
	public delegate void BasicDataServiceCallback(int errorVal);
}
