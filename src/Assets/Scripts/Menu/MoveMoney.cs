/*
 * Flies a reward icon from its parent's position to a target along a Bezier curve. When the icon
 * is disabled, it plays a hit effect and sound and calls a death callback. SetEndPos arms the
 * flight and enables the object. OnEnable then rotates the icon at random and derives the curve's
 * control point from that rotation, so each copy arcs differently. run advances progress each
 * frame and deactivates go_Hide once progress passes 1. That fires OnDisable here when go_Hide is
 * this object or one of its parents.
 */
using UnityEngine;

public class MoveMoney : MonoBehaviour
{
    public TYPE Type;

    /// <summary>
    /// Range of flight durations in seconds. SetMove picks one and uses its reciprocal as the
    /// progress rate.
    /// </summary>
    public Vector2 MoveSpeedRange;
    public Transform tm_BezierPoint;

    private float MoveTime;
    private Vector3 StartPos;
    private Vector3 StartPos_BezierPoint;
    private Vector3 EndPos;

    /// <summary>
    /// Distance from the icon to the control point along its rotated x axis. Larger values bend the
    /// arc more.
    /// </summary>
    public float BezierValue = 1.0f;
    public Sound.SOUNDMENU DeathSound = Sound.SOUNDMENU.None;

    private float MoveSpeed = 1.0f;
    private float CurrentSpeed = 1.0f;
    private float Speed = 1.5f;
    public GameObject go_Fx;
    private GameObject go_Hide;

    public Delegate_Void Event_Death;

    private Transform Tm;

    public enum TYPE
    {
        Money,
        Cash,
        Bullet,
    }

    void Awake()
    {
        this.Tm = this.transform;
    }

    void Update()
    {
        this.run();
    }

    /// <summary>
    /// Stores the callback only when none is set. SetMove overwrites it regardless.
    /// </summary>
    public void SetMoveStarDeathEvent(Delegate_Void _deathEvent)
    {
        if (this.Event_Death == null)
        {
            this.Event_Death = _deathEvent;
        }
    }

    private void OnEnable()
    {
        this.Init();
    }

    private void Init()
    {
        // Random rotation around z. The control point below lies BezierValue along the rotated x
        // axis, so the arc leans in a random direction.
        this.Tm.Rotate(0.0f, 0.0f, (float)Random.Range(0, 360));

        // The flight starts at the parent's position, and SetMove resets localPosition to zero, so
        // the icon starts on its parent.
        this.StartPos = this.Tm.parent.position;
        this.StartPos_BezierPoint = this.Tm.position + this.Tm.rotation * new Vector3(this.BezierValue, 0.0f, 0.0f);
    }

    /// <summary>
    /// The caller supplies go_Hide, the object deactivated on arrival. Passing a parent hides the
    /// whole group when this icon lands.
    /// </summary>
    public void SetEndPos(GameObject _hideGameObject, Vector3 _endPos, Delegate_Void _deathEvent)
    {
        this.SetMove(0, 1.0f, _endPos, _deathEvent);
        this.go_Hide = _hideGameObject;
        this.gameObject.SetActive(true);
    }

    public void SetEndPos(Vector3 _endPos, Delegate_Void _deathEvent)
    {
        this.SetMove(0, 1.0f, _endPos, _deathEvent);
        this.go_Hide = this.gameObject;
        this.gameObject.SetActive(true);
    }

    private void SetMove(int _num, float _speed, Vector3 _end, Delegate_Void _deathEvent)
    {
        this.MoveTime = 0.0f;
        this.Event_Death = _deathEvent;
        // With a range of (0.5, 1), a pick of 0.5 gives rate 2, so MoveTime reaches 1 in half a
        // second.
        this.MoveSpeed = 1.0f / Random.Range(this.MoveSpeedRange.x, this.MoveSpeedRange.y);
        this.CurrentSpeed = this.MoveSpeed;
        this.EndPos = _end;
        this.transform.localPosition = Vector3.zero;
        this.gameObject.SetActive(true);
        this.Speed = _speed;
        this.Tm = this.transform;
    }

    private void ShowFx()
    {
        // With no effect prefab, money and cash play the pooled hit effect and the sound, but only
        // while the game is in play; bullets play nothing. With a prefab, a new copy is created at
        // the icon's position.
        if (this.go_Fx == null)
        {
            if (Manager.Instance.isGamePlay())
            {
                switch (this.Type)
                {
                    case TYPE.Money:
                        Sound.Instance.Play(Sound.SOUNDMENU.MoneyDeath);
                        PoolManager.Instance.Show_ObjectPool("fx_money_Hit02", this.Tm.position);
                        break;
                    case TYPE.Cash:
                        Sound.Instance.Play(Sound.SOUNDMENU.MoneyDeath);
                        PoolManager.Instance.Show_ObjectPool("fx_Cash_Hit01", this.Tm.position);
                        break;
                    case TYPE.Bullet:
                        return;
                }
            }
        }
        else
        {
            GameObject go = Instantiate(this.go_Fx, this.Tm.position, Quaternion.identity);
            go.SetActive(true);
            return;
        }
    }

    private float GetMoveSpeed()
    {
        if (this.CurrentSpeed < 0.0f)
        {
            return 0.0f;
        }
        else
        {
            CurrentSpeed -= Time.deltaTime;
            return CurrentSpeed;
        }
    }

    private Vector3 GetDirNormal()
    {
        return Vector3.Normalize(this.EndPos - this.Tm.position) * 0.03f;
    }

    private void run()
    {
        this.MoveTime += Time.deltaTime * this.MoveSpeed;

        // On the last frame MoveTime is slightly above 1, so the position is computed once more
        // before the icon hides.
        this.Tm.position = Mj_BezierCurve.StartBezier(this.StartPos, this.StartPos_BezierPoint, this.EndPos, this.MoveTime);

        if (this.MoveTime > 1.0f)
        {
            this.go_Hide.SetActive(false);
        }
    }

    private void OnDisable()
    {
        this.MoveTime = 0.0f;
        MoveSpeed = UnityEngine.Random.Range(this.MoveSpeedRange.x, this.MoveSpeedRange.y);
        this.CurrentSpeed = this.MoveSpeed;
        this.ShowFx();
        Tm.localPosition = Vector3.zero;

        // The callback runs on every disable, including when a parent or MoveMoneyCtl.Hide turns
        // the icon off early.
        if (this.Event_Death != null)
        {
            this.Event_Death.Invoke();
        }

        // The configured death sound plays only during gameplay, in addition to any sound from
        // ShowFx.
        if (Manager.Instance.isGamePlay())
        {
            if (this.DeathSound != Sound.SOUNDMENU.None)
            {
                Sound.Instance.Play(this.DeathSound);
            }
        }
    }
}
