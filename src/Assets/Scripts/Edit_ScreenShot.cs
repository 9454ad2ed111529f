/*
 * While ScreenShot is set, saves a PNG of the screen into the persistent data folder every
 * ShotTime seconds.
 */
using System;
using UnityEngine;

public class Edit_ScreenShot : MonoBehaviour
{
	public bool ScreenShot;

	public float ShotTime = 0.5f;

	public int Size;

	private float ScreenShotTime;

	private void Start()
	{
	}

	private void Update()
	{
		this.Run_EditMode_ScreenShot();
	}

	private void Run_EditMode_ScreenShot()
	{
		if (!this.ScreenShot)
		{
			return;
		}
		this.ScreenShotTime += Time.deltaTime;
		if (this.ScreenShotTime > this.ShotTime)
		{
			// The tick count keeps file names unique, and Size is passed as the capture's
			// supersize factor.
			string filename = Application.persistentDataPath + "/Screenshot" + DateTime.Now.Ticks + ".png";
			ScreenCapture.CaptureScreenshot(filename, this.Size);
			this.ScreenShotTime = 0f;
		}
	}
}
