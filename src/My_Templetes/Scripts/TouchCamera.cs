/*
 * Pans a menu-map camera rig when the user drags over objects tagged MENU_MAP, keeping the rig
 * inside a fixed local box. Each frame it handles input first, then any scripted move to a point,
 * then a spring that carries the last drag step on after release. The tweens in sc_Menu_TweenPos
 * move to End while dragging and back to Start on release. A scripted move from OnCameraMove
 * blocks dragging and stops the spring, and SetMoveLock turns input handling off.
 */
using UnityEngine;

public class TouchCamera : MonoBehaviour
{
    /// <summary>
    /// Last pointer position. Only slot 0 is ever given a position here, and a null slot 0 marks
    /// the start of a new drag.
    /// </summary>
    private Vector2?[] oldTouchPositions = {
		null,
		null
	};

    private Vector2 oldTouchVector;
    private float oldTouchDistance;

    private bool bCameraMove = false;

    private Vector3 CameraMovePos;
    private float CameraMove_Time = 0.0f;

    public float Speed = 2;
    public Camera sc_Camera;
    public Menu_TweenPos[] sc_Menu_TweenPos;

    private Transform Tm;

    private bool bMoveSpring = false;
    private float MoveSpringTime;
    /// <summary>
    /// Last frame's drag offset. After release it is added again each frame, scaled from its full
    /// size down to zero over one second.
    /// </summary>
    private Vector3 SpringStartValue;

    private bool bMoveLock;

    public void SetMoveLock(bool _state)
    {
        this.bMoveLock = _state;
    }

    private void Awake()
    {
        this.Tm = this.transform;
    }

    private void Update()
    {
        this.CameraMove();
        run_OnCameraMove();
        run_MoveSpring();
    }

    private void StopMoveSpring()
    {
        this.bMoveSpring = false;
        this.MoveSpringTime = 0.0f;
    }

    private void SetMoveSpringStartValue(Vector3 _pos)
    {
        this.SpringStartValue = _pos;
    }

    private void OnMoveSpring()
    {
        // A release during a scripted move starts no spring.
        if (this.bCameraMove) { return; }
        this.bMoveSpring = true;
        this.MoveSpringTime = 0.0f;
    }

    private void run_MoveSpring()
    {
        if (!bMoveSpring) { return; }

        this.MoveSpringTime += Time.deltaTime;

        // This adds an offset rather than setting a target. At MoveSpringTime 0.25, three quarters
        // of the last drag step is added that frame, so the motion fades to zero.
        this.Tm.position += Vector3.Lerp(this.SpringStartValue, Vector3.zero, this.MoveSpringTime);
        this.SetPos(this.Tm.position);

        if (this.MoveSpringTime > 1.0f)
        {
            this.StopMoveSpring();
        }
    }

    public void OnCameraMove(Vector3 _pos)
    {
        this.StopMoveSpring();
        this.CameraMove_Time = 0.0f;
        // The target's y is forced to 0, matching the drag path.
        this.CameraMovePos = new Vector3(_pos.x, 0.0f, _pos.z);
        this.bCameraMove = true;
    }

    private void run_OnCameraMove()
    {
        if (!this.bCameraMove) { return; }

        // Each frame lerps from the current position with a rising fraction, so the motion eases
        // in. The fraction reaches 1 after half a second.
        CameraMove_Time += Time.deltaTime * 2.0f;
        Vector3 newPos = Vector3.Lerp(this.Tm.position, this.CameraMovePos, CameraMove_Time);
        this.SetPos(newPos);

        if (this.CameraMove_Time > 1.0f)
        {
            // Clearing the stored pointer makes the next drag start fresh, instead of jumping by
            // the distance the rig moved on its own.
            this.oldTouchPositions[0] = null;
            this.oldTouchPositions[1] = null;
            this.transform.position = newPos;
            this.bCameraMove = false;
        }
    }

    public void StopCameraMove()
    {
        if (!this.bCameraMove) { return; }
        this.bCameraMove = false;
    } 

    private void CameraMove()
    {
        if (bMoveLock) { return; }

        if (Input.touchCount == 0 && !Input.GetMouseButton(0))
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }

        // A new press clears the spring offset, so a tap without a drag gives no spring on
        // release.
        if (Input.GetMouseButtonDown(0))
            this.SetMoveSpringStartValue(Vector3.zero);

        if (Input.GetMouseButton(0))
        {
            if (this.bCameraMove) { return; }

            Ray ray = this.sc_Camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            // Dragging counts only while the pointer is over a collider tagged MENU_MAP. Moving
            // off it pauses the pan but keeps the stored position.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.transform.CompareTag("MENU_MAP"))
                {
                    this.StopMoveSpring();

                    this.ui_TweenOn();

                    if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
                    {
                        oldTouchPositions[0] = (Vector2)Input.mousePosition;
                        oldTouchPositions[1] = null;
                    }
                    else
                    {
                        Vector2 pos = (Vector2)Input.mousePosition;

                        Vector3 newPos = Tm.position;

                        // Converts the screen delta to world units. orthographicSize divided by
                        // pixelHeight is half the world height per pixel, scaled by Speed; with
                        // size 5 and height 1000, a 100-pixel drag gives 0.5 times Speed. The
                        // vertical component is then moved into z and y is dropped, so panning
                        // stays on the horizontal plane.
                        var dir = this.Tm.TransformDirection((Vector3)((oldTouchPositions[0] - pos) * this.sc_Camera.orthographicSize / sc_Camera.pixelHeight)) * Speed;
                        dir.z = dir.y;
                        dir.y = 0.0f;

                        this.SetMoveSpringStartValue(dir);
                        newPos += dir;

                        newPos.y = 0.0f;
                        this.SetPos(newPos);

                        oldTouchPositions[0] = pos;
                    }
                }
            }

        }

        if (Input.GetMouseButtonUp(0))
        {
            this.OnMoveSpring();
            this.ui_TweenOff();
        }
    }

    /// <summary>
    /// Applies a world position, then clamps local x to 4–65 and local z to −14 to −8. Pans,
    /// springs and scripted steps all go through here; for example, a local x of 70 becomes 65.
    /// </summary>
    private void SetPos(Vector3 _pos)
    {
        this.Tm.position = _pos;
        Vector3 pos = this.Tm.localPosition;

        if (pos.x < 4)
        {
            pos.x = 4;
        }

        if (pos.x > 65)
        {
            pos.x = 65;
        }

        if (pos.z < -14)
        {
            pos.z = -14;
        }

        if (pos.z > -8)
        {
            pos.z = -8;
        }

        this.Tm.localPosition = pos;
    }

    private void ui_TweenOn()
    {
        for (int i = 0; i < sc_Menu_TweenPos.Length; i++)
        {
            sc_Menu_TweenPos[i].OnTween(Menu_TweenPos.TWEENDIR.End);
        }
    }

    private void ui_TweenOff()
    {

        for (int i = 0; i < sc_Menu_TweenPos.Length; i++)
        {
            sc_Menu_TweenPos[i].OnTween(Menu_TweenPos.TWEENDIR.Start);
        }
    }
}
