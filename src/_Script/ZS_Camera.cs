/*
 * Moves a camera in LateUpdate so it follows the player horizontally and steps between floor
 * heights, and separately shakes a child transform. Callers pass a target floor and speed through
 * CameraUpdate, and run_Move reads them each late frame. Init must run first to set the heights
 * and the smoothed Y. OnAttach blends X from the current position toward the Link transform along
 * a curve. The shake only offsets tm_ShakeCamera's local position, so it stacks on top of the
 * follow position.
 */
using UnityEngine;

public class ZS_Camera : MonoBehaviour
{
    public Transform Link;
    public Transform tm_ShakeCamera;

    [HideInInspector]
    public Transform Tm; // 카메라 위치

    public bool CameraMoveActive
    {
        get { return m_CameraMoveActive;  }
        set { m_CameraMoveActive = value; }
    }

    float OldHeight; // 현재 카메라 높이
    float NewHeight; // 이동할 카메라 높이
    int FloorNum; // 층 넘버

    bool MoveY;
    float MoveY_Time;

    float SmoothY;

    bool bStop;
    bool bAttach;
    float AttachTime;
    float AttachSpeed = 1.0f;
    Vector3 AttachStartPos;
    public AnimationCurve AttachCurve;

    #region 카메라 이동

    void Awake()
    {
        Tm = transform;
    }
    #endregion
    
    int MoveFloor;
    float MoveSpeed;
    /// <summary>
    /// LateUpdate runs after the player has moved this frame, so the camera reads up-to-date player
    /// positions.
    /// </summary>
    void LateUpdate()
    {
        // 카메라 쉐이킹

        run_CameraShake();


        run_Move(MoveFloor, MoveSpeed);
    }

    /// <summary>
    /// Resets the heights and the smoothed Y to the given position, so the next floor move does not
    /// blend from stale values.
    /// </summary>
    public void Init(Vector3 _pos)
    {
        bAttach = false;
        Tm.position = _pos;

        OldHeight = _pos.y;
        NewHeight = _pos.y;

        SmoothY = _pos.y;

        CameraMoveStart();
    }
    bool m_CameraMoveActive = true;

    public void SetCameraPos(Vector3 _pos)
    {
        Tm.position = _pos;
    }

    public void CameraMoveStop()
    {
        bStop = true;
    }
    public void CameraMoveStart()
    {
        bStop = false;
    }
    public void OnAttach(float _speed)
    {
        bStop = false;

        bAttach = true;
        AttachTime = 0;
        AttachStartPos = Tm.position;
        AttachSpeed = _speed;
    }
    /// <summary>
    /// AttachTime advances by deltaTime times AttachSpeed, so a speed of 2 finishes the blend in
    /// about half a second. The curve is sampled at that time, and attaching ends once the time
    /// reaches 1.
    /// </summary>
    float GetPosX_Attach()
    {
        AttachTime += Time.deltaTime * AttachSpeed;
        float lerpX = Mathf.Lerp(AttachStartPos.x, Link.position.x, AttachCurve.Evaluate(AttachTime));

        if (AttachTime >= 1.0f)
        {
            bAttach = false;
        }
        
        return lerpX;
    }

    public bool isCameraMoveStop()
    {
        return bStop;
    }

    /// <summary>
    /// Only stores the values, which run_Move applies in LateUpdate. Calls made outside game play
    /// are ignored, so the last stored values stay in place.
    /// </summary>
    public void CameraUpdate(int _floorNum, float _speed)
    {
        if (!Manager.Instance.isGamePlay())
            return;

        MoveFloor = _floorNum;
        MoveSpeed = _speed;
    }
    void run_Move(int _floorNum, float _speed)
    {
        if (!Manager.Instance.isGamePlay())
            return;

        // A floor change restarts the vertical blend, from the camera's current height to the
        // floor number times Info.FloorHeight.
        if (_floorNum != FloorNum)
        {
            MoveY = true;
            OldHeight = Tm.position.y;
            NewHeight = _floorNum * Info.FloorHeight;
            FloorNum = _floorNum;

            MoveY_Time = 0;
        }


        Vector3 v3 = Vector3.zero;

        if (bAttach == true)
        {
            v3.x = GetPosX_Attach();
        }
        else
        {
            v3.x = Tm.position.x;
            if (!bStop) v3.x += _speed * Time.deltaTime;
        }
        // While the camera is neither attaching nor stopped, X locks to the player's X. While
        // stopped, it keeps its current X.
        if (!bAttach && !bStop) v3.x = Manager.Instance.GetPlayerPosX();
        v3.y = GetPosY();

        Tm.position = v3;
    }
    /// <summary>
    /// SmoothY closes 10% of the gap to the player's Y each frame. The floor blend advances at
    /// three times deltaTime, so a floor change takes about a third of a second.
    /// </summary>
    float GetPosY()
    {
        SmoothY = Mathf.Lerp(SmoothY, Manager.Instance.GetPlayerPos().y, 0.1f);

        float newY = 0;
        if (MoveY == true)
        {
            MoveY_Time += Time.deltaTime * 3;
            newY = Mathf.Lerp(OldHeight, NewHeight, MoveY_Time);

            if (MoveY_Time >= 1)
            {
                MoveY = false;
            }
        }
        else
        {
            newY = NewHeight;
        }

        // Adds 30% of the smoothed player's offset from the floor height. For example, a floor
        // height of 10 and a SmoothY of 12 give 10.6. Any result below 0 is clamped to 0.
        float y = newY + ((SmoothY - NewHeight) * 0.3f);

        if (y < 0)
            y = 0;

        return y;
    }

    public void OnCameraShake(EnumList.CAMERASHAKE _power, bool _reStart)
    {
        // Maps each preset to an amplitude and a duration; a value outside these four cases starts
        // no shake.
        switch (_power)
        {
            case EnumList.CAMERASHAKE.weak:
                OnCameraShake(0.02f, 0.3f, _reStart);
                break;
            case EnumList.CAMERASHAKE.middle:
                OnCameraShake(0.03f, 0.3f, _reStart);
                break;
            case EnumList.CAMERASHAKE.strong:
                OnCameraShake(0.1f, 0.3f, _reStart);
                break;
            case EnumList.CAMERASHAKE.verystrong:
                OnCameraShake(0.3f, 0.5f, _reStart);
                break;
        }
    }

    bool bCameraShake;
    float fCameraShakeValue;
    float fCameraShakeEndTime;
    float fCameraShakeCurrentTime;

    public void OnCameraShake(float _value, float _time, bool _reStart)
    {
        // Without _reStart, a new shake is ignored while one is already running. With it, the
        // running shake is replaced and its timer restarts.
        if (_reStart == false && bCameraShake == true)
            return;
        
        bCameraShake = true;
        fCameraShakeValue = _value;
        fCameraShakeEndTime = _time;
        fCameraShakeCurrentTime = _time;

    }
    public void OnCameraShake(float _value, float _time)
    {
        OnCameraShake(_value, _time, false);
    }

    void run_CameraShake()
    {
        if (bCameraShake == false)
            return;

        fCameraShakeCurrentTime -= RealTime.deltaTime;

        // Progress rises from 0 to 1 as the timer counts down, so the amplitude fades linearly.
        // For example, 0.3 over 0.5 seconds gives 0.15 at the halfway point.
        float shakeProcess = 1.0f - (fCameraShakeCurrentTime / fCameraShakeEndTime);
        float currentShakeValue = Mathf.Lerp(fCameraShakeValue, 0, shakeProcess);

        tm_ShakeCamera.localPosition = Random.insideUnitSphere * currentShakeValue; // 카메라 쉐이킹

        // When the timer runs out, the local offset is set back to zero so the camera does not
        // stay displaced.
        if (fCameraShakeCurrentTime < 0)
        {
            bCameraShake = false;
            // 카메라 위치 되돌리기
            tm_ShakeCamera.localPosition = new Vector3(0, 0, 0);
        }
    }

}
