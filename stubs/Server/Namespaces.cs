// Stand-in for the maker's client libraries whose namespaces the game imports but uses nothing from.
namespace BraveBexMobile.WebServices.ServiceProxies { }
namespace BraveBexMobile.DataModel { }
namespace BraveBexMobile.Utils { }
namespace TimedActionManagerLib.Object { }
namespace TimedActionManagerLib.Enum { }
namespace ICPLib { }
