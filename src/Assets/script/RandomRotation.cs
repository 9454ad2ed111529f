/*
 * On each enable, rotates by a random angle on every axis whose flag is set, drawn between that
 * axis's limit x (minimum) and y (maximum).
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {
	public bool X;
	public bool Y;
	public bool Z;

	public Vector2 RotX_Lmit;
	public Vector2 RotY_Lmit;
	public Vector2 RotZ_Lmit;
	void OnEnable ()
	{
		Vector3 rot = Vector3.zero;
		if (X)
			rot.x = Random.RandomRange (RotX_Lmit.x, RotX_Lmit.y);
		if(Y)
			rot.y = Random.RandomRange (RotY_Lmit.x, RotY_Lmit.y);
		if(Z)
			rot.z = Random.RandomRange (RotZ_Lmit.x, RotZ_Lmit.y);
		
		// Resetting first keeps rotations from stacking over repeated enables.
		transform.localRotation = Quaternion.identity;
		transform.Rotate (rot);
	}
}
