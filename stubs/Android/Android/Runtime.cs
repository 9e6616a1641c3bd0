// Stand-in for Mono.Android's Android.Runtime, Android.Telephony and the Android.Resource ids of the framework.
namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

	public static class ResourceIdManager
	{
		// Merges library resource ids into the app's Resource class; no library here carries
		// resources, so the app's ids stand as written.
		public static void UpdateIdValues() { }
	}
}

namespace Android
{
	public sealed partial class Resource
	{
		public sealed class Attribute
		{
			public const int StateFocused = 16842908;
			public const int StateWindowFocused = 16842909;
			public const int StateEnabled = 16842910;
			public const int StateChecked = 16842912;
			public const int StatePressed = 16842919;
		}

		public sealed class Id
		{
			public const int Text1 = 16908308;
		}

		public sealed class Layout
		{
			public const int SimpleDropDownItem1Line = 17367050;
		}
	}
}

namespace Android.Telephony
{
	// Only here so that the namespace exists; the app imports it but uses none of its members.
	public class TelephonyManager : Java.Lang.Object
	{
		TelephonyManager() { }
	}
}
