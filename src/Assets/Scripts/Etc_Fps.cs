/*
 * Shows the frame rate on a label, smoothed by averaging frame times.
 */
using UnityEngine;

public class Etc_Fps : MonoBehaviour
{
	private float deltaTime;

	public UILabel Label_Fps;

	private void Update()
	{
		// Moves 10% toward each new frame time, so steady 0.02 s frames settle at 50.
		this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
		float fps = 1f / this.deltaTime;
		this.Label_Fps.text = Mathf.Ceil(fps).ToString();
	}
}
