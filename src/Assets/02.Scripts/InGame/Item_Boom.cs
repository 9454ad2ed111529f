/*
 * Drives a thrown bomb. ShowBoom or ShowGrenade places it and sets its direction and damage range.
 * After that, Update moves it each frame, refreshes its floor and block, and detonates it once
 * more than one second has passed. Move makes it fall and drift sideways until it rests on
 * background ground or passes the nearest side obstacle, and it can detonate early if the
 * collision flag was set. OnBoom damages zombies on the same floor and block within AttackDist,
 * spawns the blast effect, shakes the camera and deactivates the object.
 */
using UnityEngine;

public class Item_Boom : MonoBehaviour
{
    Transform Tm;
    protected RaycastHit RayHit;
    public string fx_Boom;

    private float Speed = 5f; //Sec.
    public float MoveSpeed = 5f;//Sec.
    public float DownSpeed = 5f;

    private bool bMove = true;

    /// <summary>
    /// Horizontal reach of the blast. It is compared with each zombie's GetDist from this x.
    /// </summary>
    public float AttackDist = 2f; 
    private float BoomDelay;

    private int PowerMin;
    private int PowerMax;
    private int BlockNum;
    private int FloorNum;

    private bool CollBoom;
    private EnumList.DIR Dir = EnumList.DIR.Right;
    /// <summary>
    /// The x limit the bomb may drift to. It starts 100 units ahead and shrinks to the nearest side
    /// raycast hit.
    /// </summary>
    private float CollPosX;

    private bool bDeath;
    void Awake()
    {
        Tm = transform;
    }

    public void ShowGrenade(int _powerMin, int _powerMax, Vector3 _pos)
    {
        ShowBoom(EnumList.DIR.None, _powerMin, _powerMax, _pos, false);
    }

    /// <summary>
    /// Resets all per-throw state, so a pooled object can be reused. The direction decides the
    /// starting limit: for Right at x = 3, CollPosX is 103; for Left it is -97; for None it stays 0
    /// and is never used.
    /// </summary>
    public void ShowBoom(EnumList.DIR _dir, int _powerMin, int _powerMax, Vector3 _pos, bool _collBoom )
    {
        CollPosX = 0;

        if (_dir == EnumList.DIR.Right)
        {
            CollPosX = _pos.x + 100f;
        }
        else if (_dir == EnumList.DIR.Left)
        {
            CollPosX = _pos.x - 100f;
        }

        Dir = _dir;
        Tm.position = _pos;
        BoomDelay = 0;
        bMove = true;
        bDeath = false;

        CollBoom = _collBoom;

        PowerMin = _powerMin;
        PowerMax = _powerMax;
    }

    void Update()
    {
        Move();

        BoomDelay = BoomDelay + Time.deltaTime;

        run_FloorNumCheck();
        run_BlockNumCheck();

        // The fuse counts scaled time, so a pause with timeScale 0 holds it.
        if( BoomDelay > 1f)
        {
            OnBoom();
        }
    }

    void run_FloorNumCheck()
    {
        FloorNum = Info.GetFloorNum( Tm.position.y );
    }

    void run_BlockNumCheck()
    {
        BlockNum = Manager.Instance.GetBlockNum( FloorNum, Tm.position.x );
    }

    void OnBoom()
    {
        // The guard stops damage from being applied twice in one frame. Move can detonate first,
        // and then the fuse check in the same Update calls OnBoom again.
        if (bDeath)
        {
            this.gameObject.SetActive( false );
            return;
        }
        bDeath = true;

        int zombieLength = Manager.Instance.GetZombieCount();

        int floor = Info.GetFloorNum( Tm.position.y );

        for ( int i = zombieLength - 1; i >= 0; i-- )
        {
            if ( floor == Manager.Instance.ZombieList[ i ].FloorNum )
            {
                // Integer Random.Range leaves out the upper bound, so Power falls in PowerMin to
                // PowerMax - 1, or is PowerMin when the two are equal.
                int Power = UnityEngine.Random.Range( PowerMin, PowerMax );

                if( Manager.Instance.ZombieList[ i ].GetDist( Tm.position.x ) < AttackDist)
                {
                    // A zombie takes damage only if it is on this floor, nearer than AttackDist
                    // and in the same block. The loop runs backwards over ZombieList.
                    if (Manager.Instance.ZombieList[i].BlockNum == BlockNum)
                    {
                        Manager.Instance.ZombieList[i].Damage(Tm.position.x, Power, 0.3f);
                    }
                }
            }
        }
        PoolManager.Instance.Show_ObjectPool( fx_Boom, Tm.position);
        Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.verystrong, true);
        this.gameObject.SetActive(false);
    }

    void Move()
    {
        if(!bMove)
        {
            return;
        }

        Vector3 _pos = Tm.position;
        bool _air_down = true;

        // The bomb counts as grounded only when a background hit lies within 0.05 of its own
        // height. A hit further down still lets it fall.
        if (Physics.Raycast(_pos, new Vector3(0, -1, 0), out RayHit, 10f, Info.CollType_Bg))
        {
            _air_down = true;
            if (RayHit.point.y > _pos.y - 0.05f)
            {
                if (RayHit.point.y < _pos.y + 0.05f)
                {
                    _air_down = false;
                }
            }
        }

        if( _air_down )
        {
            // This side raycast has no layer mask, so any collider in the travel direction can
            // pull CollPosX closer. For example, with a limit of 103, a hit at x = 7 lowers it to
            // 7.
            if( Physics.Raycast( _pos, new Vector3( Info.GetRaydirInt( Dir, false ), 0, 0 ), out RayHit, 10f)   )
            {
                if( Dir  == EnumList.DIR.Right )
                {
                    if( CollPosX > RayHit.point.x )
                    {
                        CollPosX = RayHit.point.x;
                    }
                }
                else if( Dir == EnumList.DIR.Left )
                {
                    if( CollPosX < RayHit.point.x )
                    {
                        CollPosX = RayHit.point.x;
                    }
                }
            }

            // Once the position passes the limit, for example x > 7 when moving Right, the bomb
            // stops. A None direction keeps falling until ground is found.
            if( Dir == EnumList.DIR.Right )
            {
                if( CollPosX < _pos.x )
                {
                    _air_down = false;
                }
            }
            else if( Dir == EnumList.DIR.Left )
            {
                if( CollPosX > _pos.x )
                {
                    _air_down = false;
                }
            }
            else
            {
                _air_down = true;
            }
        }

        // Movement stops for good once the bomb lands or is blocked. Only bombs shown with
        // _collBoom detonate at once; the others wait for the one-second fuse.
        if( !_air_down )
        {
            bMove = false;
            if( CollBoom == true )
            {
                OnBoom();
            }
        }
        else
        {
            if ( Dir == EnumList.DIR.None )
            {
                Tm.Translate(0, -DownSpeed * Time.deltaTime, 0);
            }
            else
            {
                Tm.Translate(Info.GetRaydirInt( Dir, false ) * MoveSpeed * Time.deltaTime, -DownSpeed * Time.deltaTime, 0);
            }
        }
    }
}
