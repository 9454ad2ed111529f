/*
 * Fires a camera command every frame the player stands inside a box region, but only while
 * Info.AutoMove is set. The bounds come from the object's BoxCollider once in OnEnable, so they do
 * not follow later movement of the object.
 */
using UnityEngine;

public class CameraCtl : MonoBehaviour {

	public EnumList.CAMERACTL Type;

	private Vector2 StartPos;
	private Vector2 EndPos;
	
	void Update () 
	{
		if(!Info.AutoMove)
		{
			return;
		}

		if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
		{
			switch(Type)
			{
				case EnumList.CAMERACTL.Start:
				Manager.Instance.CameraAttach();
				break;
				
				case EnumList.CAMERACTL.Stop:
				Manager.Instance.CameraMoveStop();
				break;
			}
		}
	}

	void OnEnable()
	{
		Area_Init ();
	}
	
	private void Area_Init()
	{
		Vector3 size = gameObject.GetComponent<BoxCollider> ().size;
		Vector3 center = gameObject.GetComponent<BoxCollider> ().center;
		
		Vector2 pos = new Vector2 (transform.position.x + center.x,
		                           transform.position.y + center.y);
		
		StartPos.x = pos.x - size.x * 0.5f;
		EndPos.x = pos.x + size.x * 0.5f;
		
		StartPos.y = pos.y - size.y * 0.5f;
		EndPos.y = pos.y + size.y * 0.5f;
	}

	/// <summary>
	/// The comparisons are strict, so a point lying exactly on an edge counts as outside.
	/// </summary>
	public bool GetAreaEnter(Vector2 _pos)
	{
		if(StartPos.x < _pos.x && EndPos.x > _pos.x &&
		   StartPos.y < _pos.y && EndPos.y > _pos.y)
		{
			return true;
		}
		
		return false;
	}
}
