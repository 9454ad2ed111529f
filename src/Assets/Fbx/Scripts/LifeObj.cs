/*
 * Handles a hittable object such as a box or wall that shows an icon when the camera is near,
 * takes damage with an HP bar, and opens when its HP runs out. Awake caches the transform, and
 * OnEnable derives the floor, block and reference position. Start plays idle, enables the hide
 * colliders, shows the wall blacks and scales Hp by stage. Each frame, PlayerCheck shows or hides
 * the icon. Damage lowers CurrentHp until Open fires the event, merges blocks, disables colliders
 * after a delay and pins CurrentHp at 0, which stops further icon checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LifeObj : MonoBehaviour {
    /*기물, 상자등 때릴수 있는 것들
     * */
    public Animation sc_Animation;

    public EnumList.LIFEOBJTYPE Type ;
    public Transform tm_Center;//중점
    public GameObject[] go_WallBlack ;
    public BoxCollider[] coll_HideBox;
    public string fx_Damage_name;
    public string fx_Open_name;
    public int CurrentHp;
    
    
    ui_HpBar sc_HpBar;
    /// <summary>
    /// Bar fraction per HP point, 1/Hp, so the fill is HpAmount * CurrentHp.
    /// </summary>
    float HpAmount;
    public EnumList.BTNLIST IconType = EnumList.BTNLIST.btn_Hammer;
    public Transform tm_Ui_IconPos;//아이콘 표시위치
    public Transform tm_Ui_HpPos;//체력바 표시 위치
    
    /// <summary>
    /// -1 means no icon is shown; otherwise it holds the handle returned by Manager.ShowIcon.
    /// </summary>
    int IconNum;
    int FloorNum;//층
    int BlockNum;
    Transform Tm;
	IEnumerator co_CollBoxActive;
    /// <summary>
    /// Set by Open; OnEnable uses it to replay the open animation when the object is re-enabled.
    /// </summary>
    bool bAction;//열림, 파괴 등의 상태 변경
    bool bDeath;
    public int WallBlackCount = 2;
    /// <summary>
    /// Overwritten by Hp_Init when StageLv is 0 to 3; other levels keep this value.
    /// </summary>
    public int Hp = 2;
    public Sound.SOUNDMENU Sound_Hit = Sound.SOUNDMENU.None;
    public Sound.SOUNDMENU Sound_Open = Sound.SOUNDMENU.None;
    public bool BlockCombine;
    /// <summary>
    /// While true, Damage spawns the hit effect but returns before HP changes, so hits cannot open
    /// the object.
    /// </summary>
    public bool ShowTriggerItem;//열쇠 존재 탐지 - 재료 없을때
    public EnumList.TRIGGERITEMKEY ItemType;

    public IngameEventList Info_EventList;
    Vector3 v3_Pos;
    void Awake(){
		Tm = transform;
	}
	void Start () {
        IconNum = -1;
        sc_Animation.Play("idle01");
        
        CollBox_Active(true);
       
        bAction = false;
        ShowWallBlack();
        Hp_Init();
        
	}
    void OnEnable()
    {
        FloorNum = Info.GetFloorNum(Tm.position.y);
        // The block is looked up from the x position shifted left by 0.5.
        BlockNum = Manager.Instance.GetBlockNum(FloorNum, Tm.position.x- 0.5f);

        
        if (tm_Center != null)
        {
            v3_Pos = tm_Center.position;
        }
        else
        {
            v3_Pos = Tm.position;
        }
        if (Info.AutoMove == false)
        {
            if (bAction == true)
            {
                sc_Animation.Play("open01");
            }
        }
    }
	/// <summary>
	/// Merges this block with the next one, BlockNum+1, only when BlockCombine is set.
	/// </summary>
	void OnBlockCombine(){
		if( BlockCombine == false ) return;
		Manager.Instance.OnBlockCombine( FloorNum, BlockNum, BlockNum+1 );
	}
	void Update () {
        PlayerCheck();
	}
    void Hp_Init()
    {
        int StageLv = Manager.Instance.GetStageLv();
        // Integer truncation pairs the stages. For example, stage number 5 gives 2, so wall_Hp is
        // 5; with StageLv 1, Hp becomes 25.
        int CurrentStageNum = (int)(Manager.Instance.GetCurrentStageNum() * 0.5f); //스테이지 정보에서 보정값  ,,, 0 = 1,2 , 1 = 3,4 , 2 = 5,6 , 3 = 7,8 
        int wall_Hp = CurrentStageNum+3;
        switch (StageLv)
        {
            case 0:
                Hp = 4  *wall_Hp;
                break;
            case 1:
                Hp = 5*wall_Hp;
                break;
            case 2:
                Hp = 6*wall_Hp;
                break;
            case 3:
                Hp = 7*wall_Hp;
                break;

        }
        CurrentHp = Hp;
        // With Hp 25, HpAmount is 0.04, so 10 remaining HP shows a 0.4 fill.
        HpAmount = 1.0f / (float)(Hp);
    }
    void OnDisable()
    {
        IconHide();
    }
    void ShowWallBlack()
    {
        for (int i = 0; i < go_WallBlack.Length; i++ )
        {
            if( i < WallBlackCount ){
                go_WallBlack[i].SetActive(true);
            }else{
                go_WallBlack[i].SetActive(false);
            }
        }
    }

    
    void PlayerCheck()
    {
        if (CurrentHp <= 0)
        {
            return;
        }
        float cameraPos = Manager.Instance.GetCamaraPosX();
        float distance = Info.Distance(cameraPos, Tm.position.x);
        // The icon shows within 2 units of the camera x. ShowIcon receives the current IconNum and
        // returns the handle to keep.
        if (distance < 2)
        {
            IconNum = Manager.Instance.ShowIcon(IconType, IconNum, tm_Ui_IconPos.position);
            
        }
        else
        {
            IconHide();
        }
    }
    void IconHide()
    {
        if (IconNum >= 0)
        {
            Manager.Instance.IconHide(IconType, IconNum);
            IconNum = -1;
        }
    }

    public void Damage(int _n)
    {
        // The hit effect plays even when ShowTriggerItem blocks the damage.
        GameObject go = PoolManager.Instance.Show_ObjectPool_Go(fx_Damage_name, Tm.position);
        go.SetActive(true);
        if (ShowTriggerItem)
            return;
        CurrentHp -= _n;
        ui_HpUpdate();
        sc_Animation.Play("damage01");
        // Open plays its own sound, so the hit sound is used only while HP remains.
        if (CurrentHp <= 0)
        {
            Open();
        }
        else
        {
            Sound.Instance.Play(Sound_Hit);
        }

    }
    /// <summary>
    /// True when the manager holds at least one key of ItemType.
    /// </summary>
    public bool ItemKeyCheck()
    {
        if (Manager.Instance.GetItemKey(ItemType) > 0)
        {
            return true;
        }
        return false;
    }
    public void Open()
    {
        Sound.Instance.Play(Sound_Open);
        
        bAction = true;
        sc_Animation.Play("open01");
        GameObject go = PoolManager.Instance.Show_ObjectPool_Go(fx_Open_name, Tm.position);
        go.SetActive(true);
        IconHide();
        OnEvent();
		OnBlockCombine();
		// Disables the hide colliders after 0.1 s rather than at once; the coroutine is kept in
		// co_CollBoxActive.
		co_CollBoxActive = IE_CollBoxActive( false, 0.1f);//콜라이더 체크 두번해야...왜그런지 모름
		StartCoroutine( co_CollBoxActive );
        WallBlack_Hide();
        // Forcing 0 makes a direct Open call also stop PlayerCheck and hide the bar.
        CurrentHp = 0;
    }
    public bool isOpen()
    {
        return bAction;
    }
    #region UI_Display

    void ui_HpUpdate()
    {
        // Hits land while the player is more than 2 units away, but the bar is not refreshed then.
        if (Info.Distance(Manager.Instance.GetPlayerPosX(), Tm.position.x) > 2.0f)
        {
            return;
        }
        if (CurrentHp <= 0)
        {

            if (sc_HpBar != null)
            {
                sc_HpBar.Hide();
            }
            return;
        }
        // Claims a bar from HpList lazily; a negative index means none was given, so the claim is
        // retried on the next hit.
        if (sc_HpBar == null)
        {
            int _n = HpList.Instance.HpInit(tm_Ui_HpPos,0);
            if (_n >= 0)
            {
                sc_HpBar = HpList.Instance.GetHpBar(_n);
            }
        }
        if (sc_HpBar != null)
        {
            sc_HpBar.HpUpdate(tm_Ui_HpPos,0,HpAmount * (float)(CurrentHp));
        }
    }
    #endregion


    void CollBox_Active( bool _state ){
		if( coll_HideBox.Length > 0 ){
			for( int i = 0 ; i < coll_HideBox.Length ; i++ ){
				coll_HideBox[i].enabled = _state;
			}
		}
	}
	protected IEnumerator IE_CollBoxActive( bool _state, float _delay ){
		yield return new WaitForSeconds(_delay);
		// Checks activeSelf after the wait before toggling the colliders.
		if( this.gameObject.activeSelf == true ){
            CollBox_Active( _state );
        }
	}
    void WallBlack_Hide()
    {
        for (int i = 0; i < go_WallBlack.Length; i++)
        {
            go_WallBlack[i].SetActive( false );
        }
    }
    void OnEvent()
    {
        if (Info_EventList == null)
        {
            return;
        }
        Manager.Instance.OnIngameEvent(gameObject, Info_EventList, 0);
    }
    public float GetPosX()
    {
        return v3_Pos.x;
    }
}
