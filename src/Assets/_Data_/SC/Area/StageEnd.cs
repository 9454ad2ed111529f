/*
 * Ends the stage on the first fixed step that the player is inside a box region built from the
 * object's BoxCollider: it stops the game, reports completion and stops the camera. The bShow
 * latch makes this happen once per enable, and OnEnable clears the latch and recomputes the
 * bounds.
 */
using UnityEngine;

public class StageEnd : MonoBehaviour {

	private Vector2 StartPos;
	private Vector2 EndPos;
	
	private bool bShow;

	void FixedUpdate()
	{
		if(bShow)
		{
			return;
		}
				
		if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
		{
			bShow = true;
			Manager.Instance.GameStop ();
			Manager.Instance.StageComplete();
			Manager.Instance.CameraMoveStop();
		}
	}

	void OnEnable()
	{
		bShow = false;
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
