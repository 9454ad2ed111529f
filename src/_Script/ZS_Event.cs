/*
 * Base component for placed events that move through the Ready, Play and Hit states as subclasses
 * call run_Check each frame. OnEnable caches the world-space area of the check box, records the
 * floor, and arms the timer at once for Start triggers. Relative triggers arm only when the
 * player's box overlaps that area, and only on the same floor if CompareFloor is set. Once armed,
 * EventDelayTime passes before Play and EventStartTime before Hit.
 */
using UnityEngine;

public class ZS_Event : MonoBehaviour
{
    public EnumList.EVENTTRIGGER Trigger;
    protected EnumList.EVENTSTATE State;
    public float EventDelayTime;
    public float EventStartTime;
    protected float EventTime;
    protected bool bRunTime;
    protected float MyPosX;
    protected float TargetDist;

    protected float FloorNum;
    public bool CompareFloor;

    public BoxCollider CollCheckBox;
    Vector2 StartAreaPos;
    Vector2 EndAreaPos;

    protected void OnEnable()
    {
        Area_Update();

        State = EnumList.EVENTSTATE.Ready;
        EventTime = 0;

        // 현재 층 넘버 확인
        FloorNum = Info.GetFloorNum(transform.position.y);

        if(Trigger == EnumList.EVENTTRIGGER.Start)
        {
            bRunTime = true;
        }
        else
        {
            bRunTime = false;
        }
    }
    protected void Area_Update()
    {
        // Builds the min and max corners from the transform position plus the collider's center
        // and half size, ignoring rotation and scale. The corners are cached, so this must be
        // called again if the object moves.
        float x = transform.position.x + CollCheckBox.center.x;
        float y = transform.position.y + CollCheckBox.center.y;

        Vector2 boxSize = new Vector2(CollCheckBox.size.x * 0.5f, CollCheckBox.size.y * 0.5f);

        StartAreaPos = new Vector2(x - boxSize.x, y - boxSize.y);
        EndAreaPos = new Vector2(x + boxSize.x, y + boxSize.y);
    }

    bool run_CollCheck()
    {
        Vector4 playerSize = Manager.Instance.GetPlayerCollBoxSize();

        // The player's box comes packed in a Vector4 and is split into its xy and zw halves for
        // the overlap test.
        if (Info.GetBoxColl(StartAreaPos, EndAreaPos, new Vector2(playerSize.x, playerSize.y), new Vector2(playerSize.z, playerSize.w)))
        {
            return true;
        }

        return false;
    }

    protected void OnEnd()
    {
        State = EnumList.EVENTSTATE.End;
    }
    protected void SetMyPos(float _posX)
    {
        MyPosX = _posX;
    }
    protected EnumList.EVENTSTATE run_Check()
    {
        if (State == EnumList.EVENTSTATE.End) return State;

        if (State == EnumList.EVENTSTATE.Ready)
        {
            // 플레어 좌표체크

            if(Trigger == EnumList.EVENTTRIGGER.Relative && bRunTime == false)
            {
                // 같은 층인지 체크해서
                if(CompareFloor == true && FloorNum != Manager.Instance.GetPlayerFloorNum())
                {
                    // On a different floor the event stays Ready and is checked again next frame.
                    return State;
                }

                if(run_CollCheck() == true)
                {
                    bRunTime = true;
                }
            }

            if (bRunTime == true)
            {
                EventTime += Time.deltaTime;

                if (EventTime > EventDelayTime)
                {
                    // Each step uses a strict greater-than test and resets EventTime, so each
                    // delay is measured from the previous state change.
                    EventTime = 0;
                    State = EnumList.EVENTSTATE.Play;
                }
            }
        }
        else if (State == EnumList.EVENTSTATE.Play)
        {
            EventTime += Time.deltaTime;
            if (EventTime > EventStartTime)
            {
                EventTime = 0;
                State = EnumList.EVENTSTATE.Hit;
            }
        }

        // Hit has no branch here, so the state stays Hit until a subclass calls OnEnd.
        return State;
    }
}
