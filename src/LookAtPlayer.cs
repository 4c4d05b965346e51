/*
 * Rotates this object each frame to face the TargetArea-tagged object.
 */
using UnityEngine;

public class LookAtPlayer : MonoBehaviour {
	public GameObject target;

	void Start () {
		// Overwrites any target assigned in the Inspector.
		target = GameObject.FindWithTag ("TargetArea");
	}

	void Update () {
		transform.LookAt (target.transform.position);
	}
}
