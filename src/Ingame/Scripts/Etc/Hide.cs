/*
 * Hides or destroys its GameObject at startup or after a delay. Awake deactivates it when bPhone
 * or bStart is set. Otherwise, while bTime is on, Update counts up; after HideTime seconds it
 * destroys the object if bDestroy is set, or else deactivates it.
 */
using System;
using UnityEngine;

public class Hide : MonoBehaviour
{
	public bool bDestroy;

	public bool bStart = true;

	public bool bTime;

	public float HideTime = 5f;

	public bool bRealTime;

	public bool bPhone;

	public bool Hide_ObjPoolGo;

	public float currentTime;

	private void Awake()
	{
		this.HidePhone();
		if (this.bStart)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			this.currentTime = 0f;
		}
	}

	private void HidePhone()
	{
		if (this.bPhone)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (this.bTime)
		{
			// bRealTime switches the count to RealTime.deltaTime in place of Time.deltaTime.
			if (this.bRealTime)
			{
				this.currentTime += RealTime.deltaTime;
			}
			else
			{
				this.currentTime += Time.deltaTime;
			}
			if (this.currentTime > this.HideTime)
			{
				this.currentTime = 0f;
				if (this.bDestroy)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else
				{
					base.gameObject.SetActive(false);
				}
			}
		}
	}

	private void OnEnable()
	{
		// Each activation restarts the countdown, so a reused object gets the full HideTime.
		this.currentTime = 0f;
	}

	private void OnDisable()
	{
	}
}
