// Stand-in for 2D Toolkit's follow camera, a paid asset that no registry serves: every step it
// moves its own object to the target's x and y.
using UnityEngine;

public class tk2dTileMapDemoFollowCam : MonoBehaviour {
	public static tk2dTileMapDemoFollowCam instance{ get; set; }
	public Transform target;

	void Awake () {
		instance = this;
	}

	void FixedUpdate () {
		if (target == null)
			return;
		Vector3 pos = transform.position;
		pos.x = target.position.x;
		pos.y = target.position.y;
		transform.position = pos;
	}
}
