/*
 * Keeps the in-game HUD in step with gameplay: other code pushes health, bullets, magazine, stage,
 * stars, money and button states through public methods, and they are written straight into NGUI
 * sprites and labels. Health and bullet bars use a per-unit fill step stored by their Init
 * methods, so each Update call relies on the matching Init having run first. Update drives four
 * animations from flags set by public calls: a decaying shake of one transform, the item and
 * hammer cooldown fills, and a stage banner that holds and then fades. btn_GunChange shows one of
 * the two gun-attack button groups and hides the other.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 인게임 UI 업데이트
/// </summary>
public class ui_InGameInfo : MonoBehaviour 
{
    public UISprite img_Hp;
    public UILabel Label_HpAmount;
    public UISprite[] img_BulletEnergy;
    public UILabel[] Label_BulletAmount;
    public UISprite[] img_MagazineList;
    public GameObject[] go_img_StarList;
    public UILabel Label_StageNum;
    public UILabel Label_StageLevel;
    public GameObject go_img_DamageBg;

    public Transform tm_img_Gun;
    public Transform tm_img_Hp;

    public Transform[] tm_BulletFxPos;
    public Transform[] tm_fx_BulletList;

    public FollowText sc_ft_FadeOut;
	public UILabel[] Label_FadeOut_Lv;
	public UILabel[] Label_FadeOut_Stage;
	
    public UISprite[] img_Btn_Ctl;

    public UISprite[] img_Btn_GunImg;

    public UISprite[] img_Btn_Color;


    public GameObject go_btn_Key;

    public GameObject[] go_BtnAttack_1;
    public GameObject[] go_BtnAttack_2;
    public GameObject go_BtnGunChange;
    public GameObject go_BtnItem;

    public UISprite img_HammerAmount;
    public UISprite img_ItemAmount;

    public GameObject go_btn_Pause;

    public UILabel Label_MoneyCount;
    public UILabel Label_CashCount;

    public GameObject go_Img_Npc02;
    /// <summary>
    /// Next slot in tm_fx_BulletList to reuse for a bullet effect; it wraps to 0 after the last
    /// slot.
    /// </summary>
    private int BulletNum;

    //=============================================
    private float HpAmount=1.0f;
    /// <summary>
    /// Fill step per bullet for each of the two weapon slots, 1 / total, stored by Bullet_Init and
    /// read by Bullet_Update.
    /// </summary>
    private float[] BulletAmount=new float[2];
    private int[] TotalBulletCount = new int[2];

    private Color Bullet_True;
    private Color Bullet_False;
    private Color Star_True;
    private Color Star_False;
    private int TotalHp;
    //======================================
    //데미지 흔들림
    private bool bShake;
    /// <summary>
    /// Shake strength at the start; run_ShakeIng scales it down to 0 over the shake's duration.
    /// </summary>
    private float fShakeValue;
    /// <summary>
    /// Full shake duration, kept so the elapsed fraction can be computed from the remaining time in
    /// fShakeCurrentTime.
    /// </summary>
    private float fShakeEndTime;
    private float fShakeCurrentTime;
    private Transform tm_ShakeTarget;
    //=======================================
    //버튼이미지 업데이트
    protected bool       m_BtnGunAttack1;
    protected bool       m_BtnGunAttack2;
    private bool m_BtnChangeActive;
    private bool m_BtnItem;
    //=======================================
    //아이템 타이머
    private bool bItemTimer;
    private float ItemAmountTime;
    /// <summary>
    /// Fill gained per second, 1 / duration, so the bar reaches 1 exactly when the duration has
    /// passed.
    /// </summary>
    private float ItemAmountMul;
    //=======================================
    //해머건 타이머
    private bool bHammerTimer;
    private float HammerAmountTime;
    private float HammerAmountMul;

    /// <summary>
    /// Which gun-attack group is shown: 0 for go_BtnAttack_1 and 1 for go_BtnAttack_2.
    /// </summary>
    private int BtnGunNum;

    // Use this for initialization
	void Start () 
    {
        Bullet_True =new Color(1,1,1);
        Bullet_False = new Color(0.588f,0.588f,0.588f);
        Star_True =Info.GetColor(255, 206, 0);
        Star_False = new Color(0.588f, 0.588f, 0.588f);
	}
	
	// Update is called once per frame
	void Update () 
    {
        run_ShakeIng();
        run_ItemTimer();
        run_HammerTimer();

        run_Fade_OutandIn();
	}

     /// <summary>
    /// 체력바 설정
    /// </summary>
    public void Hp_Init(int _totalHp)
    {
        // Stores the fill per hit point: a total of 20 gives 0.05, so Hp_Update(15) fills 0.75.
        HpAmount = 1.0f/_totalHp;
        TotalHp = _totalHp;

        img_Hp.fillAmount = 1;
        Label_HpAmount.text = TotalHp+" / "+TotalHp;
    }

    /// <summary>
    /// 체력바 업데이트
    /// </summary>
    public void Hp_Update(int _currentHp)
    {
        img_Hp.fillAmount = _currentHp*HpAmount;
        Label_HpAmount.text = _currentHp + " / " + TotalHp;
    }

    /// <summary>
    /// 총알 설정
    /// </summary>
    public void Bullet_Init(int _weaponBtnNum, int _totalBullet)
    {
        // Same scheme per weapon slot: 30 bullets give a step of 1/30, so 15 left fills half the
        // bar.
        BulletAmount[_weaponBtnNum] = 1.0f / _totalBullet;
        TotalBulletCount[_weaponBtnNum] = _totalBullet;

        img_BulletEnergy[_weaponBtnNum].fillAmount = 1;
        Label_BulletAmount[_weaponBtnNum].text = TotalBulletCount[_weaponBtnNum] + " / " + TotalBulletCount[_weaponBtnNum];
    }

    /// <summary>
    /// 총알 업데이트
    /// </summary>
    public void Bullet_Update(int _weaponBtnNum, int _currentBullet)
    {
        float amount = _currentBullet * BulletAmount[_weaponBtnNum];
        img_BulletEnergy[_weaponBtnNum].fillAmount =amount ;
        Label_BulletAmount[_weaponBtnNum].text = _currentBullet + " / " + TotalBulletCount[_weaponBtnNum];
        // The same fraction that fills the bar also places the bullet effect along its track.
        ShowFx_Bullet(_weaponBtnNum, amount);
    }

    ///<summary> fade_IN 총알 </summary>
    void ShowFx_Bullet(int _weaponNum , float _amount)
    {
        // tm_BulletFxPos holds a start and an end point per weapon: weapon 0 uses entries 0 and 1,
        // and weapon 1 uses 2 and 3.
        int NewCount = _weaponNum * 2;
        tm_fx_BulletList[BulletNum].gameObject.SetActive(true);
        // An amount of 0.5 puts the effect halfway between the weapon's two points.
        tm_fx_BulletList[BulletNum].position = Vector3.Lerp(tm_BulletFxPos[NewCount].position, tm_BulletFxPos[NewCount+1].position , _amount);
        BulletNum++;
        if (BulletNum >= tm_fx_BulletList.Length)
        {
            BulletNum = 0;
        }
    }

    /// <summary>
    /// 스테이지 설정
    /// </summary>
    public void SetStage(int _lv,int _n)
    {
        // _n is zero-based, so stage 0 shows "1". A _lv outside 0 to 3 matches no case and leaves
        // the previous level text.
        Label_StageNum.text = (_n + 1).ToString();
        switch (_lv)
        {
            case 0:
                Label_StageLevel.text = "Easy";
                break;
            
            case 1:
                Label_StageLevel.text = "Normal";
                break;

            case 2:
                Label_StageLevel.text = "Hard";
                break;

            case 3:
                Label_StageLevel.text = "Hell";
                break;

        }
    }

    /// <summary>
    /// 플레이어 탄창 설정
    /// 최대탄창,현재탄창
    /// </summary>
    public void SetMagazine(int _totalCount,int _currentCount)
    {
        // Slots below _totalCount are shown and the rest hidden. Shown slots below _currentCount
        // are white and the others grey. With 8 slots, total 6 and current 4: slots 0-3 are white,
        // 4-5 grey and 6-7 hidden.
        for (int i = 0; i < img_MagazineList.Length; i++)
        {
            if (i < _totalCount)
            {
                img_MagazineList[i].gameObject.SetActive(true);
                if (i < _currentCount)
                {
                    img_MagazineList[i].color = Bullet_True;
                }
                else
                {
                    img_MagazineList[i].color = Bullet_False;
                }
            }
            else
            {
                img_MagazineList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// n 번째 스테이지 별 보여주기
    /// </summary>
    public void ShowStageStar(int _num)
    {
        //n 번째 스테이지의 별 획득정보 가져옴
        bool[] Star = Info.GetStar_bool(_num);

        // The loop follows the stage's star data, so go_img_StarList needs at least as many
        // entries as that array.
        for (int i = 0; i < Star.Length; i++)
        {
            if (Star[i] == true)
            {
                go_img_StarList[i].SetActive(true);
            }
            else
            {
                go_img_StarList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 스테이지 별 획득 초기값 설정
    /// </summary>
    public void ui_StageStar_Init(int _num)
    {
        //n 번째 스테이지의 별 획득정보 가져옴
        bool[] Star = Info.GetStar_bool(_num);
        int count = 0;
        for (int i = 0; i < Star.Length; i++)
        {
            go_img_StarList[i].SetActive(false);
            if (Star[i] == true)
            {
                // count rises only for earned stars, so they get 0.3, 0.5, 0.7 in turn whatever
                // their positions. Unearned stars stay hidden.
                Manager.Instance.GameObjectActive(go_img_StarList[i], true, 0.3f + count * 0.2f);
                count++;
            }
        }
    }
    /// <summary>
    /// 스타팩트
    /// </summary>
    public void ui_StageStarFx(GameObject _go)
    {
        // Loads the star effect prefab from Resources on every call, places it at _go and parents
        // it there so it moves with the star.
        GameObject go_Fx =  Instantiate(Resources.Load("Fx/fx_ui_starEnd"), _go.transform.position, Quaternion.identity) as GameObject;
        go_Fx.SetActive(true);
        go_Fx.transform.parent = _go.transform;
    }

    /// <summary>
    /// 데미지시 화면 붉은 그라데이션
    /// </summary>
    public void ShowDamageBg()
    {
        go_img_DamageBg.SetActive(true);
    }

    /// <summary>
    /// 피격대상 화면흔들릴때 호출
    /// </summary>
    public void OnHpShake()
    {
        // Both HUD shakes use strength 10 over 1 second, and both are dropped if a shake is
        // already running.
        OnShake(tm_img_Hp,10,1);
    }
    public void OnBulletShake()
    {
        OnShake(tm_img_Gun, 10, 1);
    }

    public void OnShake(Transform _target,float _value,float _time)
    {
        OnShake(_target, _value, _time, false);
    }

    /// <summary>
    /// _target : 흔들림 대상
    /// _value : 흔들림 정도
    /// </summary>
    public void OnShake(Transform _target,float _value,float _time,bool _overLap)
    {
        // Without _overLap a running shake wins. With it, the new call replaces the target,
        // strength and duration and restarts the countdown.
        if (_overLap == false)
        {
            if (bShake == true)
            {
                return;
            }
        }

        bShake = true;
        tm_ShakeTarget = _target;
        fShakeValue = _value;
        fShakeEndTime = _time;
        fShakeCurrentTime = _time;
    }

    void run_ShakeIng()
    {
        if (bShake == false)
        {
            return;
        }

        fShakeCurrentTime -= RealTime.deltaTime;
        // Strength falls linearly to 0. With strength 10 over 1 s and 0.75 s remaining, t is 0.25
        // and the offset radius is 7.5.
        float t = 1 - fShakeCurrentTime / fShakeEndTime;
        float val = Mathf.Lerp(fShakeValue, 0, t);
        tm_ShakeTarget.transform.localPosition = Random.insideUnitSphere * val;

        if (fShakeCurrentTime < 0)
        {
            bShake = false;
            // The target shakes around a local position of zero and is left there when the time
            // runs out.
            tm_ShakeTarget.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// 컨트롤버튼 숨기기
    /// </summary>
	public void CtlBtn_Hide(EnumList.BTNLIST _btn, bool _state)
    {
        // Only btn_Attack is handled; any other button value changes nothing.
        switch (_btn)
        {
            case EnumList.BTNLIST.btn_Attack:
                img_Btn_Ctl[0].gameObject.SetActive(_state);
                break;
        }
    }

    /// <summary>
    /// 컨트롤버튼 숨기기(전투버튼)
    /// </summary>
    public void ui_btn_AttackAllHide()
    {
        img_Btn_Ctl[0].gameObject.SetActive(false);
        // Goes through the properties rather than the fields, so every GameObject in both groups
        // is also hidden.
        BtnGunAttack1_Active = false;
        BtnGunAttack2_Active = false;
    }

    /// <summary>
    /// 모든Btn_Gun 이미지 업데이트
    /// </summary>
    public void ui_btn_AttackImg_Update(int[] _btnNum)
    {
        for (int i = 0; i < _btnNum.Length; i++)
        {
            // Index i is cast to EQUIPWEAPON to pick the image set, and _btnNum[i] chooses the
            // item and its colour. Both UI arrays need at least _btnNum.Length entries.
            img_Btn_GunImg[i].spriteName = Info.GetItemImgName((EnumList.EQUIPWEAPON)i, _btnNum[i]);
            img_Btn_Color[i].color = Info.GetItemColor(_btnNum[i]);
        }
    }


    /// <summary>
    /// 총쏘기버튼 숨기고 보이기 1단계버튼
    /// </summary>
    public bool BtnGunAttack1_Active
    {
        get { return m_BtnGunAttack1; }
        set
        {
            // The setter pushes the flag to every GameObject in the group, so reading the property
            // back gives the last value set.
            m_BtnGunAttack1 = value;
            for (int i = 0; i < go_BtnAttack_1.Length; i++)
            {
                go_BtnAttack_1[i].SetActive(m_BtnGunAttack1);
            }
        }
    }

    /// <summary>
    /// 총쏘기버튼 숨기고 보이기 2단계버튼
    /// </summary>
    public bool BtnGunAttack2_Active
    {
        get { return m_BtnGunAttack2; }
        set
        {
            m_BtnGunAttack2 = value;
            for (int i = 0; i < go_BtnAttack_2.Length; i++)
            {
                go_BtnAttack_2[i].SetActive(m_BtnGunAttack2);
            }
        }
    }

    /// <summary>
    /// 무기교체 버튼
    /// </summary>
    public bool BtnChangeActive
    {
        // The getter reads the GameObject's own active flag, so it also reflects changes made
        // elsewhere.
        get { return go_BtnGunChange.activeSelf; }
        set 
        {
            m_BtnChangeActive = value;
            go_BtnGunChange.SetActive(m_BtnChangeActive);
        }
    }

    /// <summary>
    /// 아이템 버튼
    /// </summary>
    public bool BtnItemActive
    {
        get { return go_BtnItem.activeSelf; }
        set
        {
            m_BtnItem = value;
            go_BtnItem.SetActive(m_BtnItem);
        }
    }


    /// <summary>
    /// 사용 시간제한 아이템 타이머 갱신
    /// </summary>
    public void OnItemTimer_Init(float _time)
    {
        // Stores the step and shows the bar full. Counting starts only when OnItemTimer is called.
        bItemTimer = false;
        ItemAmountTime = 0;
        ItemAmountMul = 1 / _time;
        img_ItemAmount.fillAmount = 1;
    }

    /// <summary>
    /// 사용 시간제한 아이템 타이머
    /// </summary>
    public void OnItemTimer()
    {
        // A call while the timer runs is ignored, so the cooldown cannot be restarted early.
        if (bItemTimer == true)
        {
            return;
        }
        bItemTimer = true;
        ItemAmountTime = 0;
        img_ItemAmount.fillAmount = 0;

    }

    /// <summary>
    /// 사용 시간제한 아이템 타이머 갱신
    /// </summary>
    void run_ItemTimer()
    {
        if (bItemTimer == false)
        {
            return;
        }

        ItemAmountTime+=Time.deltaTime;
        // Fill grows from 0: a 5 s duration gives a step of 0.2, so the fill is 0.5 after 2.5 s.
        // The timer stops on the first frame past 1.
        float amount = ItemAmountTime * ItemAmountMul;
        img_ItemAmount.fillAmount = amount;
        if (amount > 1)
        {
            bItemTimer = false;
        }
    }

    /// <summary>
    /// 사용 시간제한 해머건 타이머 갱신
    /// </summary>
    public void OnHammerTimer_Init(float _time)
    {
        // Same scheme as the item timer, applied to the hammer gauge.
        bHammerTimer = false;
        HammerAmountTime = 0;
        HammerAmountMul = 1 / _time;
        img_HammerAmount.fillAmount = 1;
    }

    /// <summary>
    /// 사용 시간제한 해머건 타이머
    /// </summary>
    public void OnHammerTimer()
    {
        if (bHammerTimer == true)
        {
            return;
        }
        bHammerTimer = true;
        HammerAmountTime = 0;
        img_HammerAmount.fillAmount = 0;

    }

    /// <summary>
    /// 사용 시간제한 해머건  타이머 갱신
    /// </summary>
    void run_HammerTimer()
    {
        if (bHammerTimer == false)
        {
            return;
        }

        HammerAmountTime += Time.deltaTime;
        float amount = HammerAmountTime * HammerAmountMul;
        img_HammerAmount.fillAmount = amount;
        if (amount > 1)
        {
            bHammerTimer = false;
        }
    }

    /// <summary>
    /// ui 돈 표시
    /// </summary>
    public void ui_MoneyUpdate(int _n)
    {
        // "#,##0" adds group separators and drops decimals, so 1234567 shows as 1,234,567 under a
        // culture that separates groups with commas.
        Label_MoneyCount.text = _n.ToString("#,##0");
    }

    /// <summary>
    /// ui 캐쉬 표시
    /// </summary>
    public void ui_CashUpdate(int _n)
    {
        Label_CashCount.text = _n.ToString("#,##0");
    }


    /// <summary>
    /// 총알 교체버튼
    /// </summary>
    public void btn_GunChange(GameObject _go)
    {
        if (_go != null)
        {
            // Turning the pressed button off and on again re-runs its OnDisable and OnEnable
            // handlers.
            _go.SetActive(false);
            _go.SetActive(true);
        }
        // Flips between 0 and 1, then shows only the group matching the new value.
        BtnGunNum = BtnGunNum == 0 ? 1 : 0;
        if (BtnGunNum == 0)
        {
            BtnGunAttack1_Active = true;
            BtnGunAttack2_Active = false;
        }
        else
        {
            BtnGunAttack1_Active = false;
            BtnGunAttack2_Active = true;
        }
    }

    /// <summary>
    /// 총알 교체버튼 초기화
    /// </summary>
    public void btn_Gun_Init()
    {
        // Setting 1 first means the flip inside btn_GunChange lands on 0, so the first group is
        // shown.
        BtnGunNum = 1;
        btn_GunChange(null);
    }


    public bool BtnPauseActive
    {
        get { return go_btn_Pause.activeSelf; }
        set
        {
            go_btn_Pause.SetActive(value);
        }
    }

    /// <summary>
    /// 키버튼 보이기
    /// </summary>
    public void ShowBtnKey()
    {
        go_btn_Key.SetActive(true);
    }

    /// <summary>
    /// 키버튼 가리기
    /// </summary>
    public void HideBtnKey()
    {
        go_btn_Key.SetActive(false);
    }

    /// <summary>
    /// UI NPC 설정
    /// </summary>
    public void ui_Img_NpcUpdate()
    {
        int _stageNum = Manager.Instance.GetCurrentStageNum();
        // The second NPC shows for stages 16 to 24 and from 34 on, and is hidden otherwise.
        if (_stageNum >= 16 && _stageNum <= 24)
        {
            go_Img_Npc02.SetActive(true);
            return;
        }
        else if (_stageNum >= 34)
        {
            go_Img_Npc02.SetActive(true);
            return;
        }

        go_Img_Npc02.SetActive(false);
    }

    /// <summary>
    /// NPC Active 설정
    /// </summary>
    public void ui_Img_NpcActive(bool _state)
    {
        go_Img_Npc02.SetActive(_state);
    }

    /// <summary>
    /// UI NPC 말풍선
    /// </summary>
    public void ui_Img_NpcTalk(EnumList.SPEECHBUBBLETYPE _type, EnumList.TALK _talk, float _delayTime)
    {
        StartCoroutine(IE_ui_Img_NpcTalk(_type,_talk, _delayTime));
    }

    /// <summary>
    /// UI NPC 말풍선
    /// </summary>
    protected IEnumerator IE_ui_Img_NpcTalk(EnumList.SPEECHBUBBLETYPE _type,EnumList.TALK _talk, float _delay)
    {
        // WaitForSeconds runs on scaled time, so slow motion lengthens the delay. The checks after
        // it drop the bubble if the HUD was deactivated or play stopped in the meantime.
        yield return new WaitForSeconds(_delay);
        if (gameObject.activeSelf && Manager.Instance.isGamePlay())
        {
            // The bubble points down and sits 0.1 below the NPC image, and 3 is passed as the last
            // argument.
            Manager.Instance.ShowIconSpeechBubble_Ui(_type, _talk, EnumList.DIR.Down,
                 new Vector3(go_Img_Npc02.transform.position.x,
                    go_Img_Npc02.transform.position.y - 0.1f, 0), 3);
        }
    }

    /// <summary>
    /// 스테이지 전환 이펙
    /// </summary>
    public void OnFade_OutandIn(Vector3 _pos,int _lv,int _stage)
    {
        // _lv indexes this array directly, so it must be 0 to 3.
        string[] _name = new string[4] { "Easy", "Normal", "Hard","Hell" };
        Show_Fade_OutandIn();
        sc_ft_FadeOut.SetPos(_pos);
		// Both label pairs get the same text. From stage number 40 on, the stage label shows
		// "Bonus" instead of a number.
		for (int i = 0; i < 2; i++) 
		{
			Label_FadeOut_Lv[i].text = _name [_lv]; 
			if (Manager.Instance.GetCurrentStageNum () < 40) {
				Label_FadeOut_Stage [i].text = (_stage + 1).ToString (); 
			} else {
				Label_FadeOut_Stage [i].text = "Bonus";
			}
		}
        // run_Fade_OutandIn fades only the first pair, so only that pair's alpha is reset here.
        Label_FadeOut_Lv[0].color = new Color(1,1,1,1);
        Label_FadeOut_Stage[0].color = new Color(1,1,1,1);

        bFade = true;
        // Starting at -3 keeps the banner fully visible for 3 seconds before the fade begins.
        FadeTime = -3;
    }
    bool bFade;

    float FadeTime;
    void run_Fade_OutandIn()
    {
        if (bFade == false)
        {
            return;
        }

        FadeTime += Time.deltaTime;
        if (FadeTime > 0)
        {
            // Alpha is 1 - FadeTime, so 0.75 s into the fade it is 0.25. Once FadeTime passes 1
            // the banner is hidden, about 4 seconds after OnFade_OutandIn.
            Label_FadeOut_Lv[0].color = new Color(1, 1, 1, 1-FadeTime);
            Label_FadeOut_Stage[0].color = new Color(1, 1, 1, 1 - FadeTime);

            if (FadeTime > 1)
            {
                Hide_Fade_OutandIn();
            }
        }
        
    }
    public void Show_Fade_OutandIn()
    {
        sc_ft_FadeOut.gameObject.SetActive(true);
    }
    public void Hide_Fade_OutandIn()
    {
        bFade = false;
        sc_ft_FadeOut.gameObject.SetActive(false);
    }
}
