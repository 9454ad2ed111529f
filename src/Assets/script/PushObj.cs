/*
 * Pushable object. Each frame it asks the Manager to show a push icon while the camera's x is
 * within IconShowDist, and hides it otherwise. MoveCheck, called from outside with a direction,
 * casts a ray sideways. It moves the object at a fixed speed unless a BG_COLL collider is already
 * at the box's edge, and returns the speed actually moved. Area_Init turns the BoxCollider into
 * left and right extents from the pivot, which the blocking test relies on.
 */
using UnityEngine;

public class PushObj : MonoBehaviour {

	public BoxCollider CollBox;
	Vector2 CollBoxPos = new Vector2 ();
	float CollBoxY = 0f;
	Transform Tm = null;
	public Transform tm_Ui_IconPos;
	/// <summary>
	/// Handle from ShowIcon; -1 marks that no icon is held.
	/// </summary>
	int IconNum = 0;
	public float IconShowDist = 1.5f;
	public float UpUnitCheckPos = 1f;
	// Use this for initialization
	void Awake () {
		Tm = transform;
		Area_Init ();
	}

	void OnDisable()
	{
		IconHide ();

	}
	
	// Update is called once per frame
	void Update () {
		PlayerCheck ();
	}

	void PlayerCheck()
	{
		var camPos = Manager.Instance.GetCamaraPosX ();
		var dist = Info.Distance (camPos, Tm.position.x);
		if (dist < IconShowDist) {
			// Passes back the current handle and keeps whatever handle ShowIcon returns.
			IconNum = Manager.Instance.ShowIcon ( EnumList.BTNLIST.btn_Push , IconNum , tm_Ui_IconPos.position );
		}
		else
			IconHide ();
	}

	void IconHide()
	{
		if (IconNum >= 0) {
			Manager.Instance.IconHide ( EnumList.BTNLIST.btn_Push, IconNum);
			IconNum = -1;
		}
	}

	public float MoveCheck(EnumList.DIR _dir)
	{
		var moveSpeed = 0.3f;
		RaycastHit hit;
		var checkPos = Tm.position;
		checkPos.y += 0.03f;
		for (int i = 0; i < 1; i++) 
		{
			if(i == 0)
				checkPos.y = Tm.position.y + 0.03f;
			else
				checkPos.y = Tm.position.y + UpUnitCheckPos;

			// Ray of length 10 along the push direction, cast from just above the pivot.
			if (Physics.Raycast (checkPos, new Vector3 (Info.GetRaydirInt (_dir, false), 0, 0), out hit, 10f)) {
				if (hit.transform.CompareTag ("BG_COLL")) {
					if (_dir == EnumList.DIR.Left) {
						// Blocked when the hit lies at or inside the box's left face: pivot x 5
						// with left extent 0.5 blocks any hit at x 4.5 or more.
						if (hit.point.x >= Tm.position.x - CollBoxPos.x)
							return 0f;
					} else if (_dir == EnumList.DIR.Right) {
						if (hit.point.x <= Tm.position.x + CollBoxPos.y)
							return 0f;
					}
				}
			}
		}
		// Moves 0.3 units per second scaled by frame time; returns that speed, or 0 when blocked.
		Move (_dir, moveSpeed);

		return moveSpeed;
	}

	void Move(EnumList.DIR _dir, float _speed)
	{
		Tm.Translate (
			_speed * Info.GetRaydirInt (_dir, false) * Time.deltaTime, 
			0, 0);
	}
	void Area_Init()
	{
		float hx = CollBox.size.x * 0.5f;
		Vector3 collBoxPos = CollBox.center;
		// x is the distance from pivot to left face, y to right face: size 2 with center 0.2 gives
		// (0.8, 1.2).
		CollBoxPos = new Vector2 (hx - collBoxPos.x, hx + collBoxPos.x);
		// Local height of the box's bottom, raised by 0.05.
		CollBoxY = collBoxPos.y - CollBox.size.y * 0.5f + 0.05f;
	}
}
