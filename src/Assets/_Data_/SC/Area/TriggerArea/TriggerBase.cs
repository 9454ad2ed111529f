/*
 * Base for trigger areas: Awake caches the transform, and Area_Init turns Coll_TriggerArea into XY
 * bounds that subclasses test positions against.
 */
using UnityEngine;

public class TriggerBase : MonoBehaviour {

	public BoxCollider Coll_TriggerArea;
	
	protected Vector2 StartPos;
	protected Vector2 EndPos;

	protected int FloorNum;

	protected Transform Tm;
	
	void Awake()
	{
		Tm = transform;
	}
	
	/// <summary>
	/// Uses Tm, so it must run after Awake. Example: x 10, center 1 and size 4 give the open range
	/// 9 to 13.
	/// </summary>
	protected void Area_Init()
	{
		Vector3 size = Coll_TriggerArea.size;
		Vector3 center = Coll_TriggerArea.center;
		
		Vector2 pos = new Vector2 (Tm.position.x + center.x,
		                           Tm.position.y + center.y);
		
		StartPos.x = pos.x - size.x * 0.5f;
		EndPos.x = pos.x + size.x * 0.5f;
		
		StartPos.y = pos.y - size.y * 0.5f;
		EndPos.y = pos.y + size.y * 0.5f;
	}

	protected bool GetAreaEnter(Vector2 _pos)
	{
		if(StartPos.x < _pos.x && EndPos.x > _pos.x &&
		   StartPos.y < _pos.y && EndPos.y > _pos.y)
		{
			return true;
		}
		
		return false;
	}
}
