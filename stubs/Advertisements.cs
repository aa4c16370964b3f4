// Stand-in for the ad service, which can't be had here: it writes the ad that it would show and
// reports it as watched to the end, unless a test's own call asks for the next one to be skipped.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool skipNext;

		public static void Show (string placement, System.Action<bool> finished = null) {
			bool watched = !skipNext;
			skipNext = false;
			Debug.Log ("Ad " + placement + (watched ? " watched" : " skipped"));
			if (finished != null)
				finished (watched);
		}
	}
}
