/*
 * Drags this object with the mouse, keeping the grab offset from OnMouseDown so it doesn't jump to
 * the cursor, and leaves its z unchanged.
 */
using UnityEngine;

public class Revive_Pos_Control : MonoBehaviour {
	private Vector3 mousePos;
	private Vector3 offset;
	void OnMouseDown()
	{
		mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		mousePos.z = transform.position.z;
		offset = transform.position - mousePos;
	}

	void OnMouseDrag()
	{
		mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		mousePos.z = transform.position.z;
		transform.position = mousePos + offset;
	}
}
