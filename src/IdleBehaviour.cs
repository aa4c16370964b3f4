using UnityEngine;

/// <summary>
/// Does nothing; Start and Update are both empty.
/// </summary>
public class IdleBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
