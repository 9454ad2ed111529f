/*
 * Editor helper that, while not playing, snaps the world position to multiples of SnapValue every
 * frame; in play mode it disables itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Snap : MonoBehaviour  {

	public float SnapValue = 0.1f;
	void Editor_Snap()
	{
		float snap = SnapValue;
		// Truncates toward zero after a tiny upscale, so values a hair under a step still land on
		// it: -0.15 with step 0.1 gives -0.1.
		float x = (int)(transform.position.x * 1.0001f / snap) * snap;
		float y = (int)(transform.position.y * 1.0001f / snap) * snap;
		float z = (int)(transform.position.z * 1.0001f / snap) * snap;
		Vector3 pos = new Vector3(x, y, z);
		transform.position = pos;
	}
	
	void Update () {
		if(Application.isPlaying)
		{
			enabled = false;
			return;
		}
		Editor_Snap();
	}
	
}
