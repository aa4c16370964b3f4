// Stand-in for Everyplay, the replay-sharing service, which can't be had here.
public static class Everyplay {
	public static void Show () { UnityEngine.Debug.Log ("Everyplay shown"); }
}
