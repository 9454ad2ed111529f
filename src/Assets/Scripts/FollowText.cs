/*
 * Keeps a UI element placed over a fixed world point or a moving Transform. TargetPosUpdate picks
 * the world position, adding Uiheight above a target. isFollow projects that position through the
 * game camera's viewport onto the UI camera and snaps local x and y down to whole units. Update
 * repeats this each frame for the Pos and Target types. For targets it also checks every 0.1 s
 * whether the target is gone or inactive, and hides the element if so. UiPos leaves the transform
 * where SetPos_Ui put it.
 */
using System;
using UnityEngine;

public class FollowText : MonoBehaviour
{
	public EnumList.FOLLOWTYPE Type;

	public bool Follow;

	public Camera gameCamera;

	public Camera uiCamera;

	public Transform Tm_Target;

	private GameObject go_Target;

	public Vector3 Pos_Target;

	private Transform Tm;

	private Vector3 TargetPos;

	public bool disableIfInvisible = true;

	private float Uiheight;

	private float time_TargetCheck;

	private void Awake()
	{
		this.Tm = base.transform;
	}

	public void SetCamera_Init(Camera _gameCamera, Camera _uiCamera)
	{
		this.gameCamera = _gameCamera;
		this.uiCamera = _uiCamera;
	}

	private void Start()
	{
		this.Camera_Init();
		this.TargetPosUpdate();
		this.isFollow();
	}

	public void TargetPosUpdate()
	{
		switch (this.Type)
		{
		case EnumList.FOLLOWTYPE.Pos:
			this.TargetPos = this.Pos_Target;
			break;
		case EnumList.FOLLOWTYPE.Target:
			// With no target assigned, the fixed position is used instead.
			if (this.Tm_Target == null)
			{
				this.TargetPos = this.Pos_Target;
			}
			else
			{
				this.TargetPos = this.Tm_Target.transform.position;
				this.TargetPos.y = this.TargetPos.y + this.Uiheight;
			}
			// Target mode forces Follow on, so Update keeps tracking the moving transform.
			this.Follow = true;
			break;
		}
	}

	private void TargetCheck()
	{
		if (this.Type == EnumList.FOLLOWTYPE.Pos)
		{
			return;
		}
		this.time_TargetCheck += Time.deltaTime;
		if (this.time_TargetCheck > 0.1f)
		{
			this.time_TargetCheck = 0f;
			// Unity's null check is also true for a destroyed target, so this catches removal as
			// well as deactivation.
			if (this.Tm_Target == null)
			{
				base.gameObject.SetActive(false);
				return;
			}
			if (!this.go_Target.activeSelf)
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Fills go_Target, which TargetCheck reads; target mode relies on this call.
	/// </summary>
	public void SetTarget(Transform _tm, float _sizeY)
	{
		this.Type = EnumList.FOLLOWTYPE.Target;
		this.Tm_Target = _tm;
		this.go_Target = _tm.gameObject;
		this.Uiheight = _sizeY;
	}

	public void SetPos(Vector3 _pos)
	{
		this.Type = EnumList.FOLLOWTYPE.Pos;
		this.Pos_Target = _pos;
		this.isFollow();
	}

	public void SetPos_Ui(Vector3 _pos)
	{
		this.Type = EnumList.FOLLOWTYPE.UiPos;
		this.Tm.position = _pos;
	}

	private void OnEnable()
	{
		this.TargetPosUpdate();
		this.isFollow();
	}

	private void Update()
	{
		if (this.Follow)
		{
			this.TargetPosUpdate();
		}
		switch (this.Type)
		{
		case EnumList.FOLLOWTYPE.Pos:
			this.isFollow();
			break;
		case EnumList.FOLLOWTYPE.Target:
			this.isFollow();
			this.TargetCheck();
			break;
		}
	}

	private void Camera_Init()
	{
		if (this.gameCamera == null)
		{
			// Index 0 serves as the game camera and index 1 as the UI camera.
			this.gameCamera = Manager.Instance.go_Camera[0];
		}
		if (this.uiCamera == null)
		{
			this.uiCamera = Manager.Instance.go_Camera[1];
		}
	}

	private void isFollow()
	{
		if (this.Tm == null)
		{
			this.Tm = base.transform;
		}
		if (this.gameCamera == null || this.uiCamera == null)
		{
			this.Camera_Init();
			if (this.gameCamera == null || this.uiCamera == null)
			{
				return;
			}
		}
		// Viewport coordinates do not depend on the camera, so the same point maps into the UI
		// camera's world space.
		Vector3 pos = this.gameCamera.WorldToViewportPoint(this.TargetPos);
		bool visible = true;
		if (visible)
		{
			this.Tm.position = this.uiCamera.ViewportToWorldPoint(pos);
			pos = this.Tm.localPosition;
			// Flooring to whole units keeps the UI position off fractions, and z is flattened to
			// 0.
			pos.x = Mathf.FloorToInt(pos.x);
			pos.y = Mathf.FloorToInt(pos.y);
			pos.z = 0f;
			this.Tm.localPosition = pos;
		}
	}

	/// <summary>
	/// Toggles each child through NGUITools while the object itself stays active.
	/// </summary>
	private void SetVisible(bool val)
	{
		int i = 0;
		int childCount = this.Tm.childCount;
		while (i < childCount)
		{
			NGUITools.SetActive(this.Tm.GetChild(i).gameObject, val);
			i++;
		}
	}
}
