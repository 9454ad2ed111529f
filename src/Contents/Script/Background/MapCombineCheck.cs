/*
 * Sorts tagged level pieces into numbered container objects by x position in 8-unit columns and
 * keeps the containers in one list per kind. At play time it keeps only the three containers
 * around the player's block active. It also measures walkable spans on four floors by casting rays
 * to the right, ranks stars by x, tallies zombie spawns and chooses which cash box is shown. The
 * private setup steps Check, Star_Check and CashBox_Check fill the serialized lists and arrays
 * that OnEnable, Update and the public span queries read later.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MapCombineCheck : MonoBehaviour
{
    /// <summary>
    /// Container lists, one per kind, in numeric order after GoListLineUp; Update picks entries by
    /// their list position.
    /// </summary>
    public List<GameObject> Combine_Back_List = new List<GameObject>();
    public List<GameObject> Combine_Wall_List = new List<GameObject>();
    public List<GameObject> Combine_Obj_List = new List<GameObject>();

    /// <summary>
    /// Collision containers, shared by the BG_COLL, BG_COLL_PUSH and CLIMB tags; they get no
    /// MapCombine.
    /// </summary>
    public List<GameObject> Bg_Coll_List = new List<GameObject>();

    /// <summary>
    /// Parallel arrays: StarNum_Init hands StarNumList[i] to StarList[i], so every StarList entry
    /// needs to be assigned, as Star_Check leaves them.
    /// </summary>
    public Star[] StarList = new Star[3];
    public int[] StarNumList = new int[3] { 0, 1, 2 };

    /// <summary>
    /// Filled by CashBox_Check; when the list is non-empty, CashBox_Init shows exactly one of these
    /// boxes.
    /// </summary>
    public List<Trigger_CashBox> CashBoxList = new List<Trigger_CashBox>();

    /// <summary>
    /// Holds the last value passed to OnShowMap; starting at -10 makes the first Update apply
    /// visibility unless the computed value is also -10.
    /// </summary>
    private int ShowNum = -10;
    /// <summary>
    /// Zombie point tallies indexed by ZombiePoint.ZombieNum, so that number has to be 0 to 9.
    /// </summary>
    private int[] ZombieCountList = new int[10];
    public int ZombieCount;

    /// <summary>
    /// Walkable spans per floor, stored as (start x, end x + 0.2) from left to right; OnBlockCheck
    /// builds them, GetBlockNum queries them and OnBlockCombine merges them.
    /// </summary>
    public List<Vector2> FloorBlockList_0 = new List<Vector2>();
    public List<Vector2> FloorBlockList_1 = new List<Vector2>();
    public List<Vector2> FloorBlockList_2 = new List<Vector2>();
    public List<Vector2> FloorBlockList_3 = new List<Vector2>();
    /// <summary>
    /// Counts GetBlockNum calls on the current floor; it is reset for each floor and capped at 100
    /// to bound the recursion.
    /// </summary>
    private int RayLoopEnd;

    /// <summary>
    /// At play time only: registers with the Manager, then applies the stored star numbers and
    /// picks the cash box to show.
    /// </summary>
    void OnEnable ()
    {
        if(Application.isPlaying){
        Manager.Instance.sc_MapCombineCheck = this;

        StarNum_Init();
        CashBox_Init();

        }else{
            return;
        }
    }

    public void OnCheck()
    {
        if (Application.isPlaying)
        {
            Manager.Instance.sc_MapCombineCheck = this;
        }
        else
        {
        }
    }

    /// <summary>
    /// GetParentNum numbers containers with a +2 offset, and the same +2 is added here to the
    /// player's block number.
    /// </summary>
    void Update ()
    {
        if ( !Application.isPlaying )
            return;
        
        int _n = Manager.Instance.GetPlayerBlockNum();

        OnShowMap(_n + 2);
    }
    
    /// <summary>
    /// Example: block 3 gives _n 5, so list positions 4, 5 and 6 stay active in all four lists and
    /// every other entry is deactivated; the early return skips the work while the value is
    /// unchanged.
    /// </summary>
    private void OnShowMap ( int _n )
    {
        
        if ( ShowNum == _n )
            return;
        
        ShowNum = _n;
        
        int[] _showNum = new int[ 3 ];
        for ( int i = 0; i < _showNum.Length; i++ )
        {
            _showNum[ i ] = ShowNum - 1 + i;
        }
        ShowMap_Block (ref Combine_Back_List, _showNum); 
        ShowMap_Block ( ref Combine_Wall_List, _showNum );
        ShowMap_Block ( ref Combine_Obj_List, _showNum );
        ShowMap_Block ( ref Bg_Coll_List, _showNum );
    }
    /// <summary>
    /// Compares list position, not the @ number, with the shown set; the two agree only when the
    /// sorted list holds every number from 0 up without gaps.
    /// </summary>
    private void ShowMap_Block ( ref List<GameObject> _refList, int[] _showNum )
    {
        for ( int i = 0; i < _refList.Count; i++ )
        {
            bool _check = false;
            for ( int j = 0; j < _showNum.Length; j++ )
            {
                if ( i == _showNum[ j ] )
                {
                    _check = true;
                }
            }
            _refList[ i ].SetActive( _check );
        }
    }

    /// <summary>
    /// The cast truncates toward zero: x 17 gives 2 + 2 = 4, x -3 gives 0 + 2 = 2 and x -9 gives -1
    /// + 2 = 1, so column 2 covers x from -8 to 8, 16 units wide.
    /// </summary>
    private int GetParentNum(Vector3 _pos){
        return (int) ( _pos.x / 8 ) + 2;
    }
    /// <summary>
    /// Moves the container to x = 8 * _num without dragging its children: it detaches them, moves
    /// the container, adopts the new object, then reattaches them. Setting a parent keeps world
    /// positions, so pieces already placed do not shift.
    /// </summary>
    private void AddParentTm ( GameObject _parentGo, GameObject _currentGo, int _num )
    {
        List<GameObject> _refList = new List<GameObject>();
        for ( int i = 0, _count = _parentGo.transform.childCount; i < _count; i++ )
        {
            // Index 0 each time, because detaching the first child moves the rest down.
            _refList.Add( _parentGo.transform.GetChild(0).gameObject );
            _parentGo.transform.GetChild(0).transform.parent = null;
        }

        _parentGo.transform.position = new Vector3(8 * _num,0,0);
        _currentGo.transform.parent = _parentGo.transform;

        for ( int i = 0; i < _refList.Count; i++ )
        {
            _refList[i].transform.parent = _parentGo.transform;
        }
    }
    /// <summary>
    /// Resets all four lists to containers numbered 0 to 11 of each kind, reusing any found by
    /// name, so the lists come out in numeric order.
    /// </summary>
    private void CreateParentGo()
    {

        Combine_Back_List.Clear();
        Combine_Wall_List.Clear();
        Combine_Obj_List.Clear();
        Bg_Coll_List.Clear();
        for ( int i = 0; i < 12; i++ )
        {
            string _name_Obj = "Combine_Obj@";
            string _name_Wall = "Combine_Wall@";
            string _name_Coll = "BG_Coll@";
            string _name_Back = "Combine_Back@";

            Combine_Obj_List.Add( GetParent(_name_Obj, i) );
            Combine_Wall_List.Add( GetParent( _name_Wall, i ) );
            Bg_Coll_List.Add( GetParent( _name_Coll, i ) );
            Combine_Back_List.Add ( GetParent (_name_Back,i));
        }

    }
    /// <summary>
    /// Names are the prefix plus the number, e.g. Combine_Obj@4. GameObject.Find sees only active
    /// objects, so an inactive container with that name is not reused and a new one is created.
    /// </summary>
    private GameObject GetParent(string _parentName,int _num){
        GameObject _go = GameObject.Find( _parentName + _num );
        if ( _go == null )
        {
            _go = new GameObject ( _parentName + _num );
            _go.transform.parent = this.transform;
            _go.transform.localRotation = Quaternion.identity;
            _go.transform.localScale = Vector3.one;
        }
        // Mesh containers get a MapCombine so their children merge at play start; collision and
        // BG_None containers are only checked, and any that already has one is logged.
        if ( !_parentName.Contains("BG_Coll") && !_parentName.Contains("BG_None") )
        {
            if ( _go.GetComponent<MapCombine>() == null )
                _go.AddComponent<MapCombine>();
            
        }
        else
        {
            if ( _go.GetComponent<MapCombine>() != null )
            {
                Debug.Log ( "MapCombine : Error " + _go.name );
            }
        }

        return _go;

    }
    /// <summary>
    /// Moves every active object carrying one of the level tags into the container for its column
    /// and adds new containers to the matching list. It then sorts the lists and rebuilds the floor
    /// spans.
    /// </summary>
    private void Check()
    {
        GameObject[] _go_ObjList = GameObject.FindGameObjectsWithTag( "BG_OBJ" );
        for ( int i = 0; i < _go_ObjList.Length; i++ )
        {
            int _num = GetParentNum( _go_ObjList[ i ].transform.position );
            GameObject _parentGo = GetParent ( "Combine_Obj@", _num );
            if ( !Combine_Obj_List.Contains( _parentGo ) )
                Combine_Obj_List.Add( _parentGo );
            AddParentTm ( _parentGo, _go_ObjList[ i ], _num );
        }
        GameObject[] _go_WallList = GameObject.FindGameObjectsWithTag( "BG_WALL" );
        for ( int i = 0; i < _go_WallList.Length; i++ )
        {
            int _num = GetParentNum( _go_WallList[ i ].transform.position );
            GameObject _parentGo = GetParent ( "Combine_Wall@", _num );
            if ( !Combine_Wall_List.Contains( _parentGo ) )
                Combine_Wall_List.Add( _parentGo );
            AddParentTm ( _parentGo, _go_WallList[ i ], _num );
        }
        GameObject[] _go_BackList = GameObject.FindGameObjectsWithTag( "BG_BACK" );
        for ( int i = 0; i < _go_BackList.Length; i++ )
        {
            int _num = GetParentNum( _go_BackList[ i ].transform.position );
            GameObject _parentGo = GetParent ( "Combine_Back@", _num );
            if ( !Combine_Back_List.Contains( _parentGo ) )
                Combine_Back_List.Add( _parentGo );
            AddParentTm ( _parentGo, _go_BackList[ i ], _num );
        }
        GameObject[] _go_CollList = GameObject.FindGameObjectsWithTag( "BG_COLL" );
        for ( int i = 0; i < _go_CollList.Length; i++ )
        {
            // Renames the first child, so a money0 object needs at least one child.
            if ( _go_CollList[ i ].name.Contains( "money0" ) )
            {
                _go_CollList[ i ].transform.GetChild( 0 ).name = "mesh_money0";
            }
            ZombieCount_Check( _go_CollList[ i ] );

            int _num = GetParentNum( _go_CollList[ i ].transform.position );
            GameObject _parentGo = GetParent ( "BG_Coll@", _num );
            if ( !Bg_Coll_List.Contains( _parentGo ) )
                Bg_Coll_List.Add( _parentGo );
            AddParentTm ( _parentGo, _go_CollList[ i ], _num );
        }

        GameObject[] _go_CollPushList = GameObject.FindGameObjectsWithTag( "BG_COLL_PUSH" );
        for ( int i = 0; i < _go_CollPushList.Length; i++ )
        {
            int _num = GetParentNum( _go_CollPushList[ i ].transform.position );
            GameObject _parentGo = GetParent ( "BG_Coll@", _num );
            if ( !Bg_Coll_List.Contains( _parentGo ) )
                Bg_Coll_List.Add( _parentGo );
            AddParentTm ( _parentGo, _go_CollPushList[ i ], _num );
        }

        GameObject[] _go_CollClimbList = GameObject.FindGameObjectsWithTag( "CLIMB" );
        for ( int i = 0; i < _go_CollClimbList.Length; i++ )
        {

            int _num = GetParentNum( _go_CollClimbList[ i ].transform.position );
            GameObject _parentGo = GetParent ( "BG_Coll@", _num );
            if ( !Bg_Coll_List.Contains( _parentGo ) )
                Bg_Coll_List.Add( _parentGo );
            AddParentTm ( _parentGo, _go_CollClimbList[ i ], _num );
        }

        // All BG_NONE pieces go to a single BG_None@0 container at x 0, which is kept in no list
        // and so is never hidden by Update.
        GameObject[] _go_NoneList = GameObject.FindGameObjectsWithTag( "BG_NONE" );
        for ( int i = 0; i < _go_NoneList.Length; i++ )
        {
            GameObject _parentGo = GetParent ( "BG_None@", 0 );
            AddParentTm ( _parentGo, _go_NoneList[ i ], 0 );
        }

        GoListLineUp( ref Combine_Obj_List );
        GoListLineUp( ref Combine_Wall_List );
        GoListLineUp( ref Combine_Back_List );
        GoListLineUp( ref Bg_Coll_List );
        OnBlockCheck();
    }
    /// <summary>
    /// A ZombiePoint adds one to its ZombieNum slot and one to the total; a door or spawn object
    /// adds 5 to the total only, and only when it has a ZS_EventSpawn.
    /// </summary>
    private void ZombieCount_Check( GameObject _go )
    {
        
        if ( _go.name.Contains( "ZombiePoint" ) )
        {
            ZombieCountList[ _go.GetComponent<ZombiePoint>().ZombieNum ]++;
            ZombieCount++;
        }
        else if ( _go.name.Contains( "LifeObj_Door01_Coll" ) || _go.name.Contains("LifeObj_Spawn_0") )
        {
            if ( _go.GetComponent<ZS_EventSpawn> () != null )
                ZombieCount = ZombieCount + 5;
        }
    }

    /// <summary>
    /// Clears the console, then prints the total followed by each of the 10 slots.
    /// </summary>
    private void ShowLog_ZombieCount ()
    {
        Debug.ClearDeveloperConsole ();
        Debug.Log ( "ZombieTotalCount :  " + ZombieCount );
        for ( int i = 0; i < ZombieCountList.Length; i++ )
            Debug.Log ( "ZombieCount " + i + " : " + ZombieCountList[ i ] );
    }

    /// <summary>
    /// Sorts by the integer after '@', so 10 follows 9 rather than 1, and int.Parse throws on a
    /// name without '@' and a number. Detaching every entry and then reattaching them in order
    /// makes the hierarchy order match the list order.
    /// </summary>
    private void GoListLineUp ( ref List<GameObject> _refList )
    {
        _refList.Sort( ( _a, _b ) => int.Parse( _a.name.Split( '@' )[ 1 ] ).CompareTo( int.Parse( _b.name.Split( '@' )[ 1 ] ) ) );
        for ( int i = 0; i < _refList.Count; i++ )
        {
            _refList[ i ].transform.parent = null;
        }
        for ( int i = 0; i < _refList.Count; i++ )
        {
            _refList[ i ].transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Steps every ParticleSystem in the scene by RealTime.deltaTime, children included.
    /// </summary>
    private void ShowEffect ()
    {
        ParticleSystem[] _list = FindObjectsOfType<ParticleSystem>();
        for ( int i = 0; i < _list.Length; i++ )
            _list[ i ].Simulate( RealTime.deltaTime, true );
    }

    /// <summary>
    /// Rebuilds CashBoxList from the active Trigger_CashBox objects in the scene and logs an error
    /// when fewer than two exist.
    /// </summary>
    private void CashBox_Check ()
    {
        CashBoxList.Clear();
        Trigger_CashBox[] _list = FindObjectsOfType<Trigger_CashBox>();
        if ( _list.Length < 2 )
            Debug.LogError( "CashBox Count : " + _list.Length );
        for ( int i = 0; i < _list.Length; i++ )
        {
            CashBoxList.Add( _list[ i ] );
        }
        
    }
    /// <summary>
    /// On the first qualifying tutorial run, the first box is shown, activated, detached to the
    /// scene root and placed at x 30.8; otherwise one box is chosen at random.
    /// </summary>
    private void CashBox_Init ()
    {
        if ( Tuto_CashBox() )
        {
            for ( int i = 0; i < CashBoxList.Count; i++ )
            {
                if ( i == 0 )
                {
                    CashBoxList[ i ].Show = true;
                    CashBoxList[i].gameObject.SetActive(true);
                    CashBoxList[ i ].transform.parent = null;
                    CashBoxList[ i ].transform.position = new Vector3(30.8f,0,0);
                }
                else
                    CashBoxList[ i ].Show = false;
            }
        }
        else
        {
            // The integer overload excludes the maximum, so _num runs from 0 to Count - 1; an
            // empty list gives 0 and the loop does nothing.
            int _num = Random.Range( 0, CashBoxList.Count );
            for ( int i = 0; i < CashBoxList.Count; i++ )
            {
                if ( _num == i )
                    CashBoxList[ i ].Show = true;
                else
                    CashBoxList[ i ].Show = false;
            }
        }
    }

    /// <summary>
    /// Ranks each star by how many other stars lie to its left: x values 5, 1 and 9 give 1, 0 and
    /// 2. Stars with equal x share a rank, and an error is logged unless exactly three exist.
    /// </summary>
    private void Star_Check ()
    {
        Star[] _star = FindObjectsOfType<Star>();
        if ( _star.Length != 3 )
            Debug.LogError ( "Star Count : " + _star.Length );
        
        StarNumList = new int[_star.Length];
        StarList = new Star[_star.Length];
        for ( int i = 0; i < _star.Length; i++ )
        {
            int _num = 0;
            for ( int j = 0; j < _star.Length; j++ )
            {
                if ( i == j )
                    continue;
                if ( _star[ i ].transform.position.x > _star[ j ].transform.position.x )
                {
                    _num++;
                }
            }
            _star[ i ].StarNum = _num;
            StarNumList[ i ] = _num;
            StarList[ i ] = _star[ i ];
        }
    }

    /// <summary>
    /// Loops over StarList, so StarNumList has to be at least as long.
    /// </summary>
    private void StarNum_Init ()
    {
        for ( int i = 0; i < StarList.Length; i++ )
        {
            StarList[ i ].SetStarNum( StarNumList[ i ] );
        }
    }

    /// <summary>
    /// For each of the four floors, walks right from x 0 and records up to 10 spans, each one
    /// starting 0.1 past the end of the previous span. A floor whose scan finds no wall ends with a
    /// span reaching 100.2.
    /// </summary>
    private void OnBlockCheck()
    {
        FloorBlockList_0.Clear();
        FloorBlockList_1.Clear();
        FloorBlockList_2.Clear();
        FloorBlockList_3.Clear();

        float _subPosY = 0.1f;
        for ( int i = 0; i < 4; i++ )
        {
            RayLoopEnd = 0;
            float startPosX = 0;
            for ( int j = 0; j < 10; j++ )
            {
                float _start = startPosX;
                // GetBlockNum returns true on every path, so each pass records a span.
                bool _check = GetBlockNum( i, _start, out startPosX );
                if ( _check )
                {
                    bool _moveCheck = false;
                    // An end below -50 is the -100 no-hit value; the span is stretched to 100 and
                    // the scan of this floor stops.
                    if ( startPosX < -50 )
                    {
                        startPosX = 100f;
                        _moveCheck = true;
                    }

                    switch ( i )
                    {
                        case 0: FloorBlockList_0.Add( new Vector2( _start, ( startPosX ) + 0.2f ) ); break;
                        case 1: FloorBlockList_1.Add( new Vector2( _start, ( startPosX ) + 0.2f ) ); break;
                        case 2: FloorBlockList_2.Add( new Vector2( _start, ( startPosX ) + 0.2f ) ); break;
                        case 3: FloorBlockList_3.Add( new Vector2( _start, ( startPosX ) + 0.2f ) ); break;
                    }
                    if ( _moveCheck )
                        break;
                }
                // Example: a wall face at x 12 gives the span (0, 12.2), and the next scan starts
                // at 12.1.
                startPosX = startPosX + _subPosY;
            }
        }
    }
    /// <summary>
    /// Follows the farthest ray hits to the right: while GetBlockEndPosX finds a hit clear of the
    /// start, it recurses from that hit. The result is the farthest hit once it sits within 0.2 of
    /// the start, or -100 when nothing is hit. Example from x 0: every ray hits x 12, so it
    /// recurses from 12; rays from 11.95 hit 12 again, which is within range, so 12 is returned.
    /// </summary>
    private bool GetBlockNum (int _floorNum, float _startPosX, out float _outPosX)
    {
        RayLoopEnd++;
        // After 100 calls on one floor it returns start + 0.1, which ends the recursion.
        if ( RayLoopEnd > 100 )
        {
            Debug.Log( "Ray Loop 100" );
            _outPosX = _startPosX + 0.1f;
            return true;
        }
        float _startPosX_1;
        if ( GetBlockEndPosX( _floorNum, _startPosX, out _startPosX_1 ) )
        {
            float _startPosX_2 = _startPosX_1;
            bool _moveHoleCheck = GetBlockNum( _floorNum, _startPosX_2, out _startPosX_1 );
            if ( !_moveHoleCheck ) //? 여기가 마지막 판단 벽이 막힌경우
            {
                _outPosX = _startPosX_1;
                return true;
            }            
        }
        _outPosX = _startPosX_1;
        return true;
    }
    /// <summary>
    /// Casts 10 rays to the right, up to 100 units on the Info.CollType_Bg mask, at heights 0 to
    /// 0.9 above the floor base, and keeps the farthest hit x, or -100 when no ray hits. It returns
    /// true only when that hit lies at least 0.2 past the start.
    /// </summary>
    private bool GetBlockEndPosX(int _floorNum, float _startPosX, out float _outPosX )
    {
        float _subPosY = 0.1f;
        RaycastHit _hit;
        int _loop = 10;
        float _posX = -100;
        bool _check = false;
        for ( int i = 0; i < _loop; i++ )
        {
            // The origin sits 0.05 left of the start, so a face exactly at the start x is still
            // hit.
            Vector3 _rayPos = new Vector3(_startPosX - 0.05f, _floorNum * Info.FloorHeight + ( i * _subPosY ), 0);
            if ( Physics.Raycast( _rayPos, new Vector3( 1, 0, 0 ), out _hit, 100, Info.CollType_Bg ) )
            {
                
                if ( _hit.point.x > _posX )
                {
                    _posX = _hit.point.x;
                    
                }
            }
            else
            {
                _check = false;
            }
            
        }
        if (_startPosX - 0.05f < _posX && _startPosX + 0.2f > _posX)
        {
            _check = false;
        }
        else if (_posX < -50)
        {
            _check = false;
        }
        else
        {
            _check = true;
        }
        _outPosX = _posX;
        return _check;
    }
    /// <summary>
    /// Maps a floor and an x position to a span index; floors outside 0 to 3 and x values that fall
    /// in no span return 0.
    /// </summary>
    public int GetBlockNum (int _floorNum, float _posX )
    {
        switch ( _floorNum )
        {
            case 0 : return BlockNum( FloorBlockList_0, _posX );
            case 1 : return BlockNum( FloorBlockList_1, _posX );
            case 2 : return BlockNum( FloorBlockList_2, _posX );
            case 3 : return BlockNum( FloorBlockList_3, _posX );
        }
        return 0;
    }
    /// <summary>
    /// Returns the first span with start &lt;= x &lt; end. Spans overlap by 0.1, so with (0, 12.2)
    /// and (12.1, 30.2), x 12.15 gives 0.
    /// </summary>
    private int BlockNum (List<Vector2>_list, float _posX )
    {
        for ( int i = 0; i < _list.Count; i++ )
        {
            if ( _list[ i ].x <= _posX )
            {
                if ( _list[ i ].y > _posX )
                {
                    return i;
                }
            }
        }
        return 0;
    }

    public void OnBlockCombine(int _floorNum,int _blockNum0,int _blockNum1)
    {
        switch ( _floorNum )
        {
            case 0: BlockCombine( FloorBlockList_0, _blockNum0, _blockNum1 ); break;
            case 1: BlockCombine( FloorBlockList_1, _blockNum0, _blockNum1 ); break;
            case 2: BlockCombine( FloorBlockList_2, _blockNum0, _blockNum1 ); break;
            case 3: BlockCombine( FloorBlockList_3, _blockNum0, _blockNum1 ); break;
        }
    }
    /// <summary>
    /// Extends span _blockNum0 to the end of span _blockNum1, then removes _blockNum1 by shifting
    /// later entries down; any spans between the two are kept. Example: [(0, 12.2), (12.1, 30.2),
    /// (30.1, 100.2)] with 0 and 1 becomes [(0, 30.2), (30.1, 100.2)].
    /// </summary>
    private void BlockCombine(List<Vector2> _list,int _blockNum0,int _blockNum1)
    {
        _list[ _blockNum0 ] = new Vector2( _list[ _blockNum0 ].x, _list[ _blockNum1 ].y );
        for ( int i = _blockNum1; i < _list.Count - 1; i++ )
        {
            _list[ i ] = _list[ i + 1 ];
        }
        _list.RemoveAt( _list.Count - 1 );
    }

    /// <summary>
    /// Applies TransformChildSort.ChildSort to each direct child of this object.
    /// </summary>
    private void OnTransformChildSort(){
        for ( int i = 0; i < transform.childCount; i++ )
        {
            TransformChildSort.ChildSort ( transform.GetChild ( i ) );
        }
    }

    /// <summary>
    /// True only in stage 1 at level 0 while the CashBox tutorial flag is unset; it also sets the
    /// flag, so later calls return false.
    /// </summary>
    private bool Tuto_CashBox()
    {
        if ( Manager.Instance.GetCurrentStageNum() == 1 && Manager.Instance.GetStageLv() == 0 && !FileSaveLoad.GetTuto(EnumList.TUTOLIST.CashBox ))
        {
            FileSaveLoad.SetTuto( EnumList.TUTOLIST.CashBox, true );
            return true;
        }
        return false;
    }
}
