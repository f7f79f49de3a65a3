// Stand-in for Unity Ads. There is no ad network here: nothing is ready unless a test's own call
// sets the result that the next ad ends with.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static ShowResult? result;
		public static bool IsReady () { return result != null; }
		public static bool IsReady (string placement) { return result != null; }
		public static void Show () { Show (null, new ShowOptions ()); }

		public static void Show (string placement, ShowOptions options) {
			if (result != null) {
				options.resultCallback?.Invoke (result.Value);
			}
		}
	}
}
