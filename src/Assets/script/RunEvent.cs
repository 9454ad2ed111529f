/*
 * Counts seconds since the last enable in PlayTime; both counters reset on enable.
 */
using UnityEngine;

public class RunEvent : MonoBehaviour {
	float PlayTime = 0f;
	int PlayNum = 0;
	void OnEnable () {
		PlayTime = 0f;
		PlayNum = 0;
	}

	void Update () {
		PlayTime +=  Time.deltaTime;
	}
}
