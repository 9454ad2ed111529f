/*
 * Flies a star from a start point to an end point after a staggered delay. SetMove puts the star
 * in a Ready state that waits 0.3 seconds per index. Play then shows the effect and lerps the star
 * to the end. On arrival the star hides itself and its effect and calls the death callback once.
 */
using UnityEngine;

public class MoveStar : MonoBehaviour
{
    private EnumList.EVENTSTATE State;

    private float MoveTime;
    private bool bMove;
    private Vector3 StartPos;
    private Vector3 EndPos;
    private float Speed = 1.5f;
    public GameObject go_Fx;

    private Transform Tm;

    public Delegate_Void Event_Death;

    private float ReadyTime;
    private float ReadyTimeEnd;

    void Awake()
    {
        this.Tm = this.transform;
    }

    void Update()
    {
        // bMove is cleared on arrival, so a finished star stays idle until SetMove is called
        // again.
        if (!this.bMove) { return; }

        switch (this.State)
        {
            case EnumList.EVENTSTATE.Ready:
                this.run_Ready();
                break;
            case EnumList.EVENTSTATE.Play:
                this.run();
                break;
        }
    }

    public void SetMoveStarDeathEvent(Delegate_Void _deathEvent)
    {
        this.Event_Death = _deathEvent;
    }

    public void SetMove(int _num, float _speed, Vector3 _start, Vector3 _end)
    {
        this.State = EnumList.EVENTSTATE.Ready;
        this.ReadyTime = 0.0f;
        // Star 0 leaves at once and star 2 waits 0.6 seconds, which gives a cascade.
        this.ReadyTimeEnd = _num * 0.3f;
        this.MoveTime = 0.0f;
        this.StartPos = _start;
        this.EndPos = _end;
        this.bMove = true;
        this.Tm.position = StartPos;
        // The object must be activated here, because arrival deactivates it and Update does not
        // run while it is inactive.
        this.gameObject.SetActive(true);
        this.go_Fx.SetActive(false);
        this.Speed = _speed;
    }

    private void ShowFx()
    {
        this.go_Fx.SetActive(true);
    }

    private void run()
    {
        // With Speed 1.5, the flight takes about 0.67 seconds.
        this.MoveTime += Time.deltaTime * this.Speed;

        this.Tm.position = Vector3.Lerp(this.StartPos, this.EndPos,this.MoveTime);
        if (this.MoveTime >= 1.0f)
        {
            this.go_Fx.SetActive(false);
            this.gameObject.SetActive(false);
            this.bMove = false;

            if (this.Event_Death != null)
            {
                this.Event_Death.Invoke();
            }
        }
    }

    private void run_Ready()
    {
        this.ReadyTime += Time.deltaTime;
        if(this.ReadyTime > this.ReadyTimeEnd)
        {
            this.State = EnumList.EVENTSTATE.Play;
            this.ShowFx();
            // Scale is forced to one when the flight begins.
            this.Tm.localScale = Vector3.one;
        }
    }
}
