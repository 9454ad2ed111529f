/*
 * On each enable, sets a scale of StartSize plus one random offset, added equally to all three
 * axes.
 */
using UnityEngine;

public class RandomSize : MonoBehaviour {

	public Vector3 StartSize = new Vector3(1f, 1f, 1f);
	public Vector2 Limit = new Vector2 (-0.05f, 0.05f);
	void OnEnable ()
	{	// 크기가 애니메이션에 영향 안주니까 사이즈로
		var r = Random.Range (Limit.x, Limit.y);
		// With the defaults the scale lands between 0.95 and 1.05.
		transform.localScale = new Vector3 (StartSize.x + r, StartSize.y + r, StartSize.z + r);
	}
}
