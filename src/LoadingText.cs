/*
 * Animates a loading label by cycling textString with zero to three trailing dots, each shown for
 * waitTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingText : MonoBehaviour {
	//for the ui text 
	public Text textObject;
	public float waitTime;
	public string textString;
	void Start () {
		StartCoroutine(Anim());
	}
	void Update () {
	}
	public IEnumerator Anim()
	{
		// Loops for as long as the coroutine runs, one step per wait.
		while(true)
		{
			yield return new WaitForSeconds(waitTime);
			//this is just for resetting 
			textObject.text = textString +"" ;
			yield return new WaitForSeconds(waitTime);
			textObject.text = textString + ".";
			yield return new WaitForSeconds(waitTime);
			textObject.text = textString + "..";
			yield return new WaitForSeconds(waitTime);
			textObject.text = textString + "...";
		}
	}
}
