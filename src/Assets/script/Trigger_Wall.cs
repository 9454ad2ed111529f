/*
 * Keeps a blocking wall closed until Manager reports at least one of the item key named by Type.
 * Each frame Update first advances the speech timer and the camera pan. While the wall stands and
 * the player is inside a rectangle derived from SpeechArea, it does one of two things: it starts a
 * one-off camera pan to tm_ShowTarget, or it shows a speech bubble no more than once per five
 * seconds. Once the key is held, the wall collider is disabled and all further checks stop until
 * OnEnable closes the wall again.
 */
using UnityEngine;

public class Trigger_Wall : MonoBehaviour {

    Transform Tm;
    public EnumList.TRIGGERITEMKEY Type = EnumList.TRIGGERITEMKEY.Heal;
    public EnumList.SPEECHBUBBLETYPE SpeechBubble_Type;
    public EnumList.TALK Talk_Type = EnumList.TALK.Help;
    public BoxCollider SpeechArea;
    public BoxCollider Coll_WallBox;
    public bool ShowTarget;
    public bool ShowAnimation;
    public Transform tm_ShowTarget;
    /// <summary>
    /// Clock for the current pan phase, reset to 0 at each phase change; ShowTargetState is not
    /// reset by OnEnable, so once a pan reaches End it is not offered again.
    /// </summary>
    float ShowTargetTime;
    EnumList.EVENTSTATE ShowTargetState;

    void Awake()
    {
        Tm = transform;
    }

    /// <summary>
    /// Lower-left and upper-right corners of the speech rectangle in world XY, filled only by
    /// Area_Init.
    /// </summary>
    Vector2 StartPos;
    Vector2 EndPos;
    void Update()
    {
        run_ShowSpeechTimer();
        run_ShowTargetMove();

        // Once bWall goes false nothing here runs again; the timers above still tick.
        if (bWall)
        {
            if (!ItemKeyCheck())
            {
                return;
            }

            if (GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
            {
                // The pan needs ShowTargetState to be Start and the player idle; gameplay is
                // frozen first so the player cannot move during it.
                if (ShowTargetState == EnumList.EVENTSTATE.Start && Manager.Instance.sc_Player.MainState == EnumList.UNITACTION.idle)
                {
                    Manager.Instance.SetGamePlayActive(false);
                    OnShowTargetMove();
                }
                else
                {
                    // bShowSpeech gates the bubble, so standing in the area repeats it only after
                    // run_ShowSpeechTimer clears the flag.
                    if (!bShowSpeech)
                    {
                        Manager.Instance.ShowIconSpeechBubble(SpeechBubble_Type, Talk_Type,
                           Manager.Instance.GetPlayerFloorNum(), Manager.Instance.sc_Player.transform,
                          Manager.Instance.sc_Player.Size.y
                          );

                        OnSpeechTiemr();
                    }
                }
            }
        }

    }
   /// <summary>
   /// Three-phase camera pan: glide from the wall to the target, hold, then glide back, after which
   /// time scale, UI, camera attachment and gameplay are restored.
   /// </summary>
   void run_ShowTargetMove()
    {
        if (!ShowTarget)
        {
            return;
        }

        // At half of RealTime.deltaTime, each glide phase (t from 0 to 1) takes about two of those
        // time units and the hold about one.
        ShowTargetTime += RealTime.deltaTime * 0.5f;
        Vector3 pos = Vector3.zero;
        switch (ShowTargetState)
        {
            case EnumList.EVENTSTATE.Play:
                // Vector3.Lerp clamps t to 0..1, so an overshoot frame lands exactly on the
                // target.
                pos = Vector3.Lerp(Tm.position, tm_ShowTarget.position, ShowTargetTime);
                Manager.Instance.SetCameraPos(pos);

                if (ShowTargetTime > 1)
                {
                    ShowTargetTime = 0;
                    ShowTargetState = EnumList.EVENTSTATE.Hit;
                }
                break;
            case EnumList.EVENTSTATE.Hit:
                Manager.Instance.SetCameraPos(tm_ShowTarget.position);

                if (ShowTargetTime > 0.5f)
                {
                    ShowTargetTime = 0;
                    ShowTargetState = EnumList.EVENTSTATE.End;
                }
                break;
            case EnumList.EVENTSTATE.End:
                pos = Vector3.Lerp(tm_ShowTarget.position, Tm.position, ShowTargetTime);
                Manager.Instance.SetCameraPos(pos);

                // ShowTargetTime is not reset here; clearing ShowTarget is what stops further
                // updates.
                if (ShowTargetTime > 1)
                {
                    ShowTarget = false;
                    Time.timeScale = 1f;
                    Manager.Instance.Ui_InGameInfoActive = true;
                    Manager.Instance.CameraAttach();
                    Manager.Instance.SetGamePlayActive(true);
                }
                break;

        }

    }

    void OnShowTargetMove()
    {
        ShowTarget = true;
        Manager.Instance.OnTimeScale(-0.3f);
        ShowTargetTime = 0;
        ShowTargetState = EnumList.EVENTSTATE.Play;
        Manager.Instance.Ui_InGameInfoActive = false;
    }

    float SpeechTime;
    bool bShowSpeech;
    void OnSpeechTiemr()
    {
        SpeechTime = 0f;
        bShowSpeech = true;
    }

    /// <summary>
    /// Uses scaled Time.deltaTime, so a slowed time scale stretches the five-second bubble
    /// cooldown.
    /// </summary>
    void run_ShowSpeechTimer()
    {
        if (!bShowSpeech)
        {
            return;
        }

        SpeechTime += Time.deltaTime;
        if (SpeechTime > 5f)
        {
            bShowSpeech = false;
        }
    }

    bool bWall = true;
    /// <summary>
    /// Returns true while the wall still blocks; a positive key count opens it permanently for this
    /// activation.
    /// </summary>
    bool ItemKeyCheck()
    {
        if (Manager.Instance.GetItemKey(Type) > 0)
        {
            bWall = false;
            CollBox_Hide();
        }

        return bWall;
    }

    //벽 모습 숨기기
    void CollBox_Hide()
    {
        Coll_WallBox.enabled = false;
    }

    void CollBox_Show()
    {
        Coll_WallBox.enabled = true;
    }

    /// <summary>
    /// Resets the wall to closed each time the object is enabled; the rectangle is also recomputed
    /// here, so moving the wall later leaves it stale.
    /// </summary>
    void OnEnable()
    {
        Area_Init();
        CollBox_Show();
        bWall = true;
        bShowSpeech = false;
        ShowTarget = false;
    }

    /// <summary>
    /// Uses this object's position plus the box's local center, ignoring rotation and scale; e.g.
    /// position (10,0), center (1,2) and size (4,2) give x 9..13 and y 1..3.
    /// </summary>
    void Area_Init()
    {
        Vector3 size = SpeechArea.size;
        Vector3 center = SpeechArea.center;
        Vector2 pos = new Vector2(transform.position.x + center.x, transform.position.y + center.y);
        StartPos.x = pos.x - size.x * 0.5f;
        EndPos.x = pos.x + size.x * 0.5f;
        StartPos.y = pos.y - size.y * 0.5f;
        EndPos.y = pos.y + size.y * 0.5f;
    }

    //목적지 구간 도착했는가
    public bool GetAreaEnter(Vector2 _pos)
    {
        // Strict comparisons, so a position exactly on an edge counts as outside.
        if (StartPos.x < _pos.x && EndPos.x > _pos.x &&
           StartPos.y < _pos.y && EndPos.y > _pos.y)
        {
            return true;
        }
        return false;
    }

}
