/*
 * Declares enum option sets for user profile details and share dialog modes, in two namespaces.
 */
using UnityEngine;
using LitJson;

namespace FyberPlugin {
	public enum UserGender {
		male = 0,
		female = 1,
		other = 2
	}

	public enum UserMaritalStatus {
		single = 0,
		relationship = 1,
		married = 2,
		divorced = 3,
		engaged = 4
	}

	public enum UserSexualOrientation {
		straight = 0,
		bisexual = 1,
		gay = 2,
		unknown = 3
	}
}
namespace NativeDialogModes {

	/// <summary>
	/// Members carry implicit values, so their order fixes each number.
	/// </summary>
	public enum eModes {
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	};

}
