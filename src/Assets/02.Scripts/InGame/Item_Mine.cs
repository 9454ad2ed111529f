/*
 * Runs a placed mine that can go off several times. ShowMine lifts it half a unit, sets its floor
 * and trigger area, and activates it. Update then lets it fall until it rests on background
 * ground, checks for any zombie on its floor entering the area, and blasts at most once per second
 * until BoomCount runs out. While the camera is near, it keeps a counter icon up to date through
 * Manager. It hides itself after 30 seconds or when its last charge is used.
 */
using UnityEngine;

public class Item_Mine : TriggerBase
{
    float LifeTime = 20f;

    protected RaycastHit RayHit;
    public float AttackDist = 1f;

    private int BlockNum;

    public int BoomCount = 1;

    public string Fx_Boom;

    public int Damage_Min;
    public int Damage_Max;

    public Transform tm_UiPos;
    int UiNum = -1;
    float UiShowTime = 1f;

    private bool Death;
    private float BoomCheckTime;
    
    private bool bMove = false;

    /// <summary>
    /// FloorNum is taken once here, from the raised start height, and is not updated as the mine
    /// falls.
    /// </summary>
    public void ShowMine(int _powerMin, int _powerMax, int _boomCount, Vector3 _startPos )
    {
        Vector3 _pos = _startPos;
        _pos.y = _pos.y + 0.5f;
        Tm.position = _pos;
        FloorNum = Info.GetFloorNum( Tm.position.y );

        Area_Init();

        Damage_Min = _powerMin;
        Damage_Max = _powerMax;

        BoomCount = _boomCount;

        // Starting the timer at 1 lets the mine trigger on its very first checked frame.
        BoomCheckTime = 1f;
        // A start of -20 keeps the counter icon hidden while the mine falls. Landing sets the
        // value to 3 so that the icon appears at once.
        UiShowTime = -20f;
        UiNum = -1;

        bMove = true;

        this.gameObject.SetActive( true );
        
        // This overrides the field's starting value of 20, so each placed mine lasts 30 seconds.
        LifeTime = 30f;
    }

    void Update()
    {
        BoomCheckTime = BoomCheckTime + Time.deltaTime;
    
        Move();
        run_BlockNumCheck();
        run_BoomCheck();

        run_ui_ShowMineCount();
        run_Life_Update();
    }

    void run_Life_Update()
    {
        LifeTime = LifeTime - Time.deltaTime;

        // The object hides itself, so Update stops running and this check cannot repeat.
        if (LifeTime < 0)
        {
            this.gameObject.SetActive(false);
            Manager.Instance.HideIconMineCount( UiNum );
        }
    }

    void run_ui_ShowMineCount()
    {
        if( PlayerCheck() ==  true )
        {
            UiShowTime = UiShowTime + Time.deltaTime;

            // While the camera is within 2 units, the icon is refreshed every 2 seconds. Because
            // UiNum is passed back in, the same icon slot is reused.
            if( UiShowTime > 2 )
            {
                UiShowTime = 0;

                UiNum = Manager.Instance.ShowIconMineCount( UiNum, tm_UiPos.position, BoomCount );
            }
        }
    }
    void run_BoomCheck()
    {
        // Setting the timer to 0 after a blast gives at least one second between detonations.
        if ( BoomCheckTime < 1)
        {
            return;
        }
        
        int zombieLength = Manager.Instance.GetZombieCount();

        for (int i = 0; i < zombieLength; i++)
        {
            if (Manager.Instance.ZombieList[i].FloorNum != FloorNum)
            {
                continue;
            }

            // Only the first zombie found inside the area sets off the blast. OnBoom then damages
            // every zombie in range.
            if (GetAreaEnter((Vector2)Manager.Instance.GetZombiePos_Vector2(i)))
            {
                OnBoom();
                BoomCheckTime = 0;
                break;
            }
        }
    }

    void run_BlockNumCheck()
    {
        BlockNum = Manager.Instance.GetBlockNum(FloorNum, Tm.position.x);
    }    

    void OnBoom()
    {
        int zombieLength = Manager.Instance.GetZombieCount();
        
        for (int i = 0; i < zombieLength; i++)
        {
            if (Manager.Instance.ZombieList[i].FloorNum != FloorNum)
            {
                continue;
            }

            if (Manager.Instance.ZombieList[i].GetDist(Tm.position.x) < AttackDist)
            {
                if( Manager.Instance.ZombieList[ i ].BlockNum == BlockNum )
                {
                    // The +1 makes Damage_Max reachable, because integer Random.Range leaves out
                    // its upper bound.
                    int Power = UnityEngine.Random.Range(Damage_Min, Damage_Max + 1);
                    Manager.Instance.ZombieList[i].Damage(Tm.position.x, Power, 0.3f);
                }
            }
        }
        
        PoolManager.Instance.Show_ObjectPool_Go( Fx_Boom, Tm.position );
        BoomCount = BoomCount - 1;

        Manager.Instance.OnCameraShake(EnumList.CAMERASHAKE.verystrong, true);

        // At zero charges the icon is removed and the mine is hidden. Otherwise, setting
        // UiShowTime to 3 makes the next frame near the camera refresh the shown count; for
        // example, 3 charges becomes 2.
        if (BoomCount <= 0)
        {
            Manager.Instance.HideIconMineCount( UiNum );
            this.gameObject.SetActive(false);
            Death = true;
        }
        else
        {
            UiShowTime = 3;
        }
    }

    void Move()
    {
        //내려가는 거.
        if ( !bMove )
        {
            return;
        }
        Vector3 _pos = Tm.position;
        bool _air_down = true;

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

        if (!_air_down)
        {
            // The trigger area is rebuilt here because the mine has moved down since ShowMine set
            // it up.
            Area_Init();

            UiShowTime = 3;
            //Area 초기화
            bMove = false;
        }
        else
        {
            // Falls at a fixed 1 unit per second until the ground check passes.
            Tm.Translate(0, -1f * Time.deltaTime, 0);
        }
    }

    bool PlayerCheck()
    {
        // Proximity is measured on x only, against the camera position reported by Manager.
        float PlayerPosX = Manager.Instance.GetCamaraPosX();
        float _dist = Info.Distance( PlayerPosX, Tm.position.x );

        if ( _dist < 2f )
        {
            return true;
        }

        return false;
    }
}
