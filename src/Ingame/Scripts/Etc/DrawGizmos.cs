/*
 * Draws the icon named ImgName at the object in the Scene view, pulled to z -2; names shorter than
 * two characters draw nothing.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour
{
	public string ImgName = string.Empty;

	private void OnDrawGizmos()
	{
		if (this.ImgName.Length > 1)
		{
			Vector3 position = base.transform.position;
			position.z = -2f;
			Gizmos.DrawIcon(position, this.ImgName, true);
		}
	}
}
