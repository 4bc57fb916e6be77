// Stand-in for Prime31's Facebook plug-in, a sign-in service that is not here: it records the share.
using System.Collections.Generic;

namespace Prime31 {
	public static class FacebookAndroid {
		public static Dictionary<string, object> lastShare;

		public static void showFacebookShareDialog (Dictionary<string, object> parameters) { lastShare = parameters; }
	}
}
