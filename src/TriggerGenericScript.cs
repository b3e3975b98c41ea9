using UnityEngine;
using UnityEngine.Events;

// This script is a handy way to add generic unity events to triggers. 
[ExecuteInEditMode]
public class TriggerGenericScript : MonoBehaviour {

	// Unity messaging methods are very useful, but not easy to add. This script is here
	// to serve as an generic easy way to add unity events to anything!
	public UnityEvent onEnter;
	public UnityEvent onExit;

	/// <summary>
	/// Enter and exit fire only for an object tagged Player.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Player") {
			onEnter.Invoke ();
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == "Player") {
			onExit.Invoke ();
		}
	}
}
