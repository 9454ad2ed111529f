/*
 * Hides its own object on enable unless Show is ticked.
 */
using UnityEngine;

public class Trigger_CashBox : MonoBehaviour {

	public bool Show;

	void OnEnable()
	{
		if(!Show)
		{
			gameObject.SetActive(false);
		}
	}
}
