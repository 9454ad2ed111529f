/*
 * Runs the stage-select map scene. Start reads saved progress from the Manager singleton, fills
 * the star, money and cash labels, sets up the stage and cutscene markers, selects the current
 * stage and then runs the tutorial checks. Update raycasts each mouse press onto the markers.
 * Selecting a stage always goes through SetStage, which clamps the index, stores it in Manager,
 * highlights the marker, moves the camera, picks a level and refreshes the lock icons. ModeChange
 * swaps between the Map, Cutscene and Gacha views, and the upgrade and start buttons save before
 * loading another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject go_ui_Menu;
    public Transform tm_MenuCamera;

    public Camera MenuUi_Camera;
    public Camera MenuRay_Camera;
    /// <summary>
    /// Blur effects are addressed by index: 0 for the cutscene and gacha views, 1 after the
    /// cutscene close and ending buttons, so the array needs at least two entries.
    /// </summary>
    public UnityStandardAssets.ImageEffects.BlurOptimized[] BlurList;

    //chr
    public Transform[] tm_ChrPosList;

    /// <summary>
    /// Indexed by stage number; SetStage and btn_Start clamp every index they use into this array's
    /// range.
    /// </summary>
    public Menu_MeshStageNum[] MeshStageNum;
    /// <summary>
    /// Each entry's Cutscene_StageUnLockNum decides when it appears, and its position in the array
    /// is compared with Manager's max cutscene number.
    /// </summary>
    public Menu_MeshStageNum[] MeshCutsceneNum;

    GameObject go_MapSelect;
    /// <summary>
    /// Selected stage, kept within 0 to MeshStageNum.Length - 1 and mirrored into Manager through
    /// SetCurrentStageNum.
    /// </summary>
    int CurrentNum;

    /// <summary>
    /// Money as it was before an unlock bonus; the label counts up from it while the saved value
    /// already holds the whole bonus.
    /// </summary>
    int ShadowMoney;

    //star
    int TotalStar; //전체 별 갯수
    int UseStar; //현재 사용 별 갯수
    /// <summary>
    /// Set in ui_MoveStar and raised by one in each flying-star death event.
    /// </summary>
    int TotalShaodowStar;   //악당이 가져간 별 갯수

    //Camera
    bool bCameraMove;
    Transform tm_CameraMoveTarget;
    public GameObject go_Camera;
    public TouchCamera sc_TouchCamera;
    float CameraMoveTime;

    //ui
    public ui_MapInfo sc_ui_MapInfo;
    public Transform tm_StarPos;
    public UILabel Label_StarCount;
    public UILabel Label_MoneyCount;
    /// <summary>
    /// Needs at least three buttons: [0] is shown in every cutscene state, [1] only after close,
    /// [2] only after ending.
    /// </summary>
    public GameObject[] go_btn_Cutscene;
    public ct_CutsceneList sc_ct_CutsceneList;
    public Transform tm_ct_Ui;
    public GameObject go_GetItemBox;
    public GameObject go_alram_Upgread;
    public GameObject go_alram_Gacha;
    public MoveMoneyCtl sc_MoveMoneyCtl;
    public gacha_Menu sc_gacha_Menu;
    public UIPanel StageScrollView; //카메라 2배 무빙으로 인해 스크롤뷰 쓰지 않음
    public GameObject[] go_TutoList;
    public UILabel Label_Cash;
    public GameObject go_btn_Store;
    public Store_Main sc_Store_Main;
    public Menu_Review sc_Menu_Review;

    int[] Money = new int[2];
    /// <summary>
    /// Shake state lives in this instance and Update advances it every frame.
    /// </summary>
    ObjectShake sc_ObjectShake = new ObjectShake();

    /// <summary>
    /// Width in panel units per stage; ScrollViewPos_Update uses it.
    /// </summary>
    public int ScrollSize = 130;
    /// <summary>
    /// Order matters: Menu_Init runs before any Manager reads, StarCount_Update fills TotalStar and
    /// UseStar before ui_MoveStar builds the label, and StageNum_Init gives the markers their
    /// cameras before SetStage drives them. The tutorial checks run last so they can override the
    /// camera lock and the mode set above.
    /// </summary>
    void Start()
    {
        sc_TouchCamera.SetMoveLock(false);

        Sound.Instance.SoundState_Update();
        Sound.Instance.Bgm(Sound.BGMLIST.Map);

        Manager.Instance.Menu_Init();
        Manager.Instance.Menu_ChrPos(tm_ChrPosList);

        sc_ui_MapInfo.Init();

        CurrentNum = Manager.Instance.GetCurrentStageNum();

        StarCount_Update();
        ui_MoveStar();

        sc_ui_MapInfo.Show(Manager.Instance.GetPlayerNum(), CurrentNum);
        // The gacha object is switched off again by ShowGetItemBox after this Map switch.
        ModeChange(EnumList.MENU.Map);
        ShowGetItemBox();
        ui_MoneyCount_Update();
        ui_CashCount_Update();
        alram_Upgread_Check();

        StageNum_Init();
        StageClear_Update();

        SetStage(CurrentNum);
        ui_CutsceneHide();

        //튜토 설정 체초
        Tuto_Gache_Check();
        Tuto_Cutscene_Check();
        Tuto_Upgread_Check();
        Tuto_Stage1Check();
        Tuto_Review_Check();   
    }
    void Update()
    {
        run_StageClick_Check();
        sc_ObjectShake.run_CameraShake();
    }


    #region staybtn

    /// <summary>
    /// Two passes, and the second can relock stages the first opened. Example: with max stage 5,
    /// max cutscene 2 and cutscene 2 unlocking at stage 4, the first pass sets stage 4 to None. The
    /// cutscene is then shown, and because 2 &gt;= 2, stage 4 is set back to Lock until that
    /// cutscene has been watched.
    /// </summary>
    void ui_StageBtn_Update()
    {
        var StageUnLock = Manager.Instance.GetMaxStageNum();
        var CutsceneUnLock = Manager.Instance.GetMaxCutsceneNum();

        for (int i = 0; i < MeshStageNum.Length; i++)
        {
            if (MeshStageNum[i] == null)
                continue;

            // Stages up to and including the max stage number are open.
            if (i <= StageUnLock)
                MeshStageNum[i].SetStage(Menu_MeshStageNum.STATE.None);
            else
            {
                MeshStageNum[i].SetStage(Menu_MeshStageNum.STATE.Lock);
                continue;
            }
        }

        for (int i = 0; i < MeshCutsceneNum.Length; i++)
        {
            if (MeshCutsceneNum[i] == null)
                continue;

            if (MeshCutsceneNum[i].Cutscene_StageUnLockNum <= StageUnLock)
            {
                MeshCutsceneNum[i].SetStage(Menu_MeshStageNum.STATE.Cutscene);

                if (i >= CutsceneUnLock)
                {
                    int StageNum = MeshCutsceneNum[i].Cutscene_StageUnLockNum;
                    // Keeps the index inside the marker array when a cutscene unlocks at a stage
                    // past the last marker.
                    if (StageNum < MeshStageNum.Length)
                        MeshStageNum[MeshCutsceneNum[i].Cutscene_StageUnLockNum].SetStage(Menu_MeshStageNum.STATE.Lock);
                }
            }
            else
            {
                MeshCutsceneNum[i].SetStage(Menu_MeshStageNum.STATE.Lock);
            }
        }
    }

    public void BlurHideAll()
    {
        for (int i = 0; i < BlurList.Length; i++)
        {
            BlurList[i].enabled = false;
        }
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays steady during the loop and
    /// every child is removed.
    /// </summary>
    public void CutsceneUiHide()
    {
        for (int i = 0; i < tm_ct_Ui.childCount; i++)
        {
            Destroy(tm_ct_Ui.GetChild(i).gameObject);
        }
    }
    public void ShowBlur(int _n)
    {
        BlurList[_n].enabled = true;
    }
    /// <summary>
    /// All three modes hide the non-playing characters. Map restores the menu UI and clears the
    /// blur and the spawned cutscene UI. Cutscene blurs with effect 0 and leaves filling the
    /// cutscene list to the caller. Gacha blurs and opens the gacha menu.
    /// </summary>
    void ModeChange(EnumList.MENU _menu)
    {
        switch (_menu)
        {
            case EnumList.MENU.Map:

                ui_CutsceneHide();

                go_ui_Menu.SetActive(true);
                sc_gacha_Menu.btn_Close();
                sc_ct_CutsceneList.Hide();


                BlurHideAll();
                CutsceneUiHide();

                Manager.Instance.sc_ChrList.NoPlayChr_Hide(-1);

                break;

            case EnumList.MENU.Cutscene:
                ShowBlur(0);
                ui_CutsceneShow();
                go_ui_Menu.SetActive(false);
                sc_gacha_Menu.btn_Close();

                Manager.Instance.sc_ChrList.NoPlayChr_Hide(-1);
                break;

            case EnumList.MENU.Gacha:
                ui_CutsceneHide();
                go_ui_Menu.SetActive(false);
                Manager.Instance.sc_ChrList.NoPlayChr_Hide(-1);
                ShowBlur(0);
                sc_gacha_Menu.Show();
                break;
        }
    }
    /// <summary>
    /// For player 0 before max stage 3, the box stays hidden. Otherwise the alarm follows the same
    /// GetGachaPrice check that btn_GetItemBox uses to allow a draw.
    /// </summary>
    void ShowGetItemBox()
    {
        //튜토리얼시 뽑기 박스 출력 되지 않게
        if (Manager.Instance.GetPlayerNum() == 0 && Manager.Instance.GetMaxStageNum() < 3)
        {
            go_GetItemBox.SetActive(false);
            sc_gacha_Menu.gameObject.SetActive(false);
            return;
        }

        go_alram_Gacha.SetActive(Manager.Instance.GetGachaPrice(Manager.Instance.GetPlayerNum()));
        go_GetItemBox.SetActive(true);
        sc_gacha_Menu.gameObject.SetActive(false);
    }

    void ScrollViewPos_Update(int _stage)
    {
        // Example with ScrollSize 130: stage 3 gives 290, so the panel moves to x = -290 while
        // clipOffset moves to 290, and the clip window shifts with the content. Stage 0 gives
        // -100, so the panel moves to x = 100.
        int size = _stage * ScrollSize - 100;
        StageScrollView.transform.localPosition = new Vector3(size * -1, StageScrollView.transform.localPosition.y, 0);
        StageScrollView.clipOffset = new Vector2(size, 0);

    }

    public void ShowBtnSceneClose()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
        ui_CutsceneClose();
        CutsceneUiHide();
        ShowBlur(1);
    }
    public void ShowBtnSceneEnding()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
        ui_CutsceneEnding();
        CutsceneUiHide();
        ShowBlur(1);
    }
    void ui_CutsceneHide()
    {
        for (int i = 0; i < go_btn_Cutscene.Length; i++)
        {
            go_btn_Cutscene[i].gameObject.SetActive(false);
        }
    }
    void ui_CutsceneShow()
    {
        go_btn_Cutscene[0].gameObject.SetActive(true);
        go_btn_Cutscene[1].gameObject.SetActive(false);
        go_btn_Cutscene[2].gameObject.SetActive(false);
    }
    void ui_CutsceneClose()
    {
        go_btn_Cutscene[0].gameObject.SetActive(true);
        go_btn_Cutscene[1].gameObject.SetActive(true);
        go_btn_Cutscene[2].gameObject.SetActive(false);
    }
    void ui_CutsceneEnding()
    {
        go_btn_Cutscene[0].gameObject.SetActive(true);
        go_btn_Cutscene[1].gameObject.SetActive(false);
        go_btn_Cutscene[2].gameObject.SetActive(true);
    }
    /// <summary>
    /// In the first-time tutorial (max stage &lt;= 0 and StageSelect0 not yet recorded), tutorial 4
    /// is shown and the camera stays locked. Otherwise the camera is freed.
    /// </summary>
    public void btn_SceneClose()
    {
        if (Manager.Instance.GetMaxStageNum() <= 0 && !FileSaveLoad.GetTuto(EnumList.TUTOLIST.StageSelect0))
            ShowTuto(4);  //튜토리얼시 잠금해제 패스
        else
            sc_TouchCamera.SetMoveLock(false);

        Manager.Instance.OnStopTimeScale();
        // Time scale is restored to 1 whatever OnStopTimeScale did.
        Time.timeScale = 1;

        ModeChange(EnumList.MENU.Map);
        BlurHideAll();
        Manager.Instance.sc_ChrList.NoPlayChr_Hide(-1);

        // Refreshes the stage buttons here so a cutscene just watched unlocks its stage before the
        // marker is reselected.
        ui_StageBtn_Update();

        ShowMapSelect(CurrentNum);
    }
    /// <summary>
    /// The text after '@' in the object name is the cutscene index, so "X@3" gives 3. A name
    /// without '@' or without a number after it throws. Unlock stages of 40 or more are clamped to
    /// 39.
    /// </summary>
    public void btn_SelectCutscene(GameObject _go)
    {
        int num = int.Parse(_go.name.Split('@')[1]);
        int unLockNum = _go.GetComponent<ui_StageBtn>().StageUnLockNum;
        if (unLockNum >= 40)
            unLockNum = 39;

        ShowCutscene(num, unLockNum);
    }
    /// <summary>
    /// Also registered as the cutscene markers' click callback. It passes _cutsceneNum + 1 to
    /// SetMaxCutsceneNum, then moves the map to the stage the cutscene unlocks.
    /// </summary>
    public void ShowCutscene(int _cutsceneNum, int _unLockStageNum)
    {
        ModeChange(EnumList.MENU.Cutscene);
        sc_TouchCamera.SetMoveLock(true);
        sc_ct_CutsceneList.Show(_cutsceneNum);
        Manager.Instance.SetMaxCutsceneNum(_cutsceneNum + 1);
        SetStage(_unLockStageNum);
        sc_ui_MapInfo.Show(Manager.Instance.GetPlayerNum(), _unLockStageNum);
        ui_StarCount_Update();
    }

    #endregion
    #region Ui
    void ui_MoveStar_Init()
    {
        sc_ui_MapInfo.SetMoveStarDeathEvent(ui_MoveStarDeathEvent);
    }
    /// <summary>
    /// When Manager flags a newly obtained star, the label first leaves out the stars just earned.
    /// Example: TotalStar 12, UseStar 4 and two true flags give "6 / 10". Each star's death event
    /// then restores the full counts. The flag is cleared so the animation does not replay.
    /// </summary>
    void ui_MoveStar()
    {
        ui_MoveStar_Init();

        HideMoveStar();

        if (Manager.Instance.GetObtainStar())
        {
            var StarState = Manager.Instance.GetObtainStarInfo();
            int Count = 0;
            // Reads exactly three entries, so StarState must hold at least three.
            for (int i = 0; i < 3; i++)
            {
                if (StarState[i])
                    Count++;
            }

            TotalShaodowStar = TotalStar - Count;
            string StarCountText = (TotalStar - UseStar - Count).ToString("#,##0") + " / " + TotalShaodowStar.ToString("#,##0");
            if (Manager.Instance.GetAllStageLv())
                StarCountText += "(10)";
            Label_StarCount.text = StarCountText;

            sc_ui_MapInfo.OnObtainStar(Manager.Instance.GetStageLv(), StarState);

            Manager.Instance.SetObtainStar(false);
        }
        else
        {
            ui_StarCount_Update();
        }
    }

    void StarCount_Update()
    {
        // Both totals are read for the current player. Only Start calls this, so later label
        // refreshes reuse these values.
        UseStar = Manager.Instance.GetUseStarCount_Total(Manager.Instance.GetPlayerNum());
        TotalStar = Manager.Instance.GetStageStarTotal(Manager.Instance.GetPlayerNum());
    }

    void ui_StarCount_Update()
    {
        string StarCountText = (TotalStar - UseStar).ToString("#,##0") + " / " + TotalStar.ToString("#,##0");
        if (Manager.Instance.GetAllStageLv())
            StarCountText += "(10)";
        Label_StarCount.text = StarCountText;
    }

    public void ui_CashCount_Update()
    {
        Label_Cash.text = Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount).ToString();
    }

    void ui_MoneyCount_Update()
    {
        // Player 0 shows Money_0; any other player number shows Money_1.
        if (Manager.Instance.GetPlayerNum() == 0)
            Label_MoneyCount.text = Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.Money_0).ToString("#,##0");
        else
            Label_MoneyCount.text = Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.Money_1).ToString("#,##0");
    }

    #endregion
    #region 버튼

    /// <summary>
    /// Registered in ui_MoveStar_Init as the callback for each flying star that finishes.
    /// </summary>
    void ui_MoveStarDeathEvent()
    {
        // Deactivating and reactivating the object makes Unity run OnDisable and then OnEnable on
        // its components.
        tm_StarPos.gameObject.SetActive(false);
        tm_StarPos.gameObject.SetActive(true);
        TotalShaodowStar++;

        Manager.Instance.ObtainStar_Init();

        string StarCountText = (TotalStar - UseStar).ToString("#,##0") + " / " + TotalStar.ToString("#,##0");
        if (Manager.Instance.GetAllStageLv())
            StarCountText += "(10)";
        Label_StarCount.text = StarCountText;
    }

    /// <summary>
    /// Saves first because the scene load ends this menu. It also clears the alarm key that
    /// alram_Upgread_Check reads.
    /// </summary>
    public void btn_Upgread()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        Manager.Instance.Save_BaseInfo();
        Manager.Instance.ModeChange(EnumList.MENU.Upgread);

        csKey.SetInt("ALRAM_UPGREAD", 0);

        SceneManager.LoadScene("2_Upgread");
    }

    /// <summary>
    /// Loads the scene named "Stage_" plus the index, for example "Stage_5", which must be in the
    /// build.
    /// </summary>
    public void btn_Start()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        HideMoveStar();

        if (CurrentNum >= MeshStageNum.Length)
            CurrentNum = MeshStageNum.Length - 1;

        Manager.Instance.SetCurrentStageNum(CurrentNum);

        Manager.Instance.Save_BaseInfo();
        SceneManager.LoadScene("Stage_" + CurrentNum);
    }
    /// <summary>
    /// The level index comes from the name after '@'. Level 0 is always selectable. Levels at or
    /// above Info.ChargeStageLock need AllStageLv, or else the box shakes and store page 2 opens.
    /// Any other level needs the previous level's stored value for this stage to equal exactly 8.
    /// </summary>
    public void btn_SelectLevel(GameObject _go)
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        int n = int.Parse(_go.name.Split('@')[1]);

        if (n > 0) //첫번째 레벨은 잠금 패스
        {
            if (n >= Info.ChargeStageLock && !Manager.Instance.GetAllStageLv())
            {
                sc_ui_MapInfo.Shake_LevelBox(n);
                sc_Store_Main.Open(2);
                return;
            }


            if (Manager.Instance.GetStageStar(Manager.Instance.GetPlayerNum(), n - 1, Manager.Instance.GetCurrentStageNum()) != 8)
            {
                sc_ui_MapInfo.Shake_LevelBox(n);
                return;
            }
        }

        SetStageLv(n);
    }
    /// <summary>
    /// Passes false as the third argument, as other calls do for absolute values; calls passing
    /// true give deltas such as -Info.Gacha_1_Price.
    /// </summary>
    void SetStageLv(int _n)
    {
        sc_ui_MapInfo.SelectLevel(_n);
        Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.StageLv_0, _n, false);
    }
    #endregion
    #region Test
    /// <summary>
    /// For player 0 and the current stage, stores 8 for each of the first 3 levels, or 4 when
    /// AllStageLv is set. Each non-first level that changes adds 2500 money, so with 3 levels and
    /// none at 8 the total is +5000. MaxLevel is read before AllStageLv is set here.
    /// </summary>
    public void btn_TestStar()
    {
        var Num = Manager.Instance.GetCurrentStageNum();
        int MaxLevel = Manager.Instance.GetAllStageLv() ? 4 : 3;
        for (int i = 0; i < MaxLevel; i++)
        {
            if (Manager.Instance.GetStageStar(0, i, Num) != 8)
            {
                Manager.Instance.Save_StageStar(0, i, Num, 8);
                if (i != 0)
                    Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 2500, true);

            }
        }
        
        Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.AllStageLv, 1, false);
        sc_ui_MapInfo.Show(Manager.Instance.GetPlayerNum(), Num);
        Manager.Instance.Save_BaseInfo();
        StageClear_Update();
        ui_MoneyCount_Update();
    }

    /// <summary>
    /// Resets money to 250, cash to 35 and STARNUM to 0, then loads the test scene.
    /// </summary>
    public void btn_TestStage()
    {
        Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, 250, false);
        Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount, 35, false);
        Manager.Instance.Save_BaseInfo();
        csKey.SetInt("STARNUM", 0);
        SceneManager.LoadScene("TestStage_");
    }

    public void btn_TestItem()
    {
    }
    #endregion

    public void btn_ChrSelection(GameObject _go)
    {
        int num = int.Parse(_go.name.Split('@')[1]);

    }
    public void btn_SelectStage(GameObject _go)
    {
        int num = int.Parse(_go.name.Split('@')[1]);
        SelectStage(num);
    }

    /// <summary>
    /// Also the stage markers' click callback. Unlike the raycast path, it refreshes the star label
    /// and hides the moving star.
    /// </summary>
    public void SelectStage(int _n)
    {
        SetStage(_n);
        sc_ui_MapInfo.Show(Manager.Instance.GetPlayerNum(), _n);
        ui_StarCount_Update();
        HideMoveStar();
    }

    /// <summary>
    /// Rebuilding every marker state first clears the previous Select before the new one is marked.
    /// </summary>
    void ShowMapSelect(int _num)
    {
        if (_num < 0) //스테이지 공백처리시 체크
            return;

        ui_StageBtn_Update();
        MeshStageNum[_num].SetStage(Menu_MeshStageNum.STATE.Select);
    }
    /// <summary>
    /// Only the first mouse button press is handled. A stage tag calls SetStage directly; a
    /// cutscene tag goes to btn_SelectCutscene, which needs a ui_StageBtn component on the hit
    /// object.
    /// </summary>
    void run_StageClick_Check()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = MenuRay_Camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
            {
                if (hit.transform.CompareTag("MENU_STAGENUM"))
                {
                    int num = int.Parse(hit.transform.name.Split('@')[1]);
                    SetStage(num);
                }
                else if (hit.transform.CompareTag("MENU_CUTSCENENUM"))
                {
                    btn_SelectCutscene(hit.transform.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Every entry is used without a null check, unlike ui_StageBtn_Update.
    /// </summary>
    void StageNum_Init()
    {
        for (int i = 0; i < MeshStageNum.Length; i++)
        {
            MeshStageNum[i].Init(MenuRay_Camera, MenuUi_Camera);
            MeshStageNum[i].SetStageClickEvent(SelectStage);
        }
        for (int i = 0; i < MeshCutsceneNum.Length; i++)
        {
            MeshCutsceneNum[i].Init(MenuRay_Camera, MenuUi_Camera);
            MeshCutsceneNum[i].SetCutsceneClickEvent(ShowCutscene);

        }
    }

    /// <summary>
    /// For each stage up to the smaller of StageMaxCount and the marker count, finds the highest
    /// level whose stored value is 7 or more. It returns -1 if none qualifies. Example: values [8,
    /// 3, 7] give 2, because later levels overwrite earlier ones.
    /// </summary>
    void StageClear_Update()
    {
        for (int i = 0; i < Info.StageMaxCount; i++)
        {
            if (MeshStageNum.Length <= i)
                break;
            int StageLv = -1;
            for (int j = 0; j < Info.StageLvCount; j++)
            {
                var MissonLv = Manager.Instance.GetStageStar(Manager.Instance.GetPlayerNum(), j, i);
                if (MissonLv >= 7)
                    StageLv = j;
            }
            MeshStageNum[i].SetStageClearLv(StageLv);
        }
    }
    /// <summary>
    /// Negative numbers are ignored. The level chosen is the first available level whose stored
    /// value is 7 or less, and that level is saved. Paid levels without AllStageLv set the choice
    /// to ChargeStageLock - 1 and are skipped. If nothing qualifies, the choice stays at 0 or at
    /// ChargeStageLock - 1.
    /// </summary>
    void SetStage(int _stageNum)
    {
        if (_stageNum < 0) //공백처리
            return;
        
        CurrentNum = _stageNum;
        if (CurrentNum >= MeshStageNum.Length)
            CurrentNum = MeshStageNum.Length - 1;

        Manager.Instance.SetCurrentStageNum(CurrentNum);
        ShowMapSelect(CurrentNum);

        // Centers the touch camera on the clamped stage's marker.
        sc_TouchCamera.OnCameraMove(MeshStageNum[CurrentNum].transform.position);

        int StageLvNum = 0;
        for (int i = 0; i < Info.StageLvCount; i++)
        {
            if (sc_ui_MapInfo.GetStageLevel(i, Manager.Instance.GetCurrentStageNum()))
            {
                if (!Manager.Instance.GetAllStageLv() && i >= Info.ChargeStageLock)
                {
                    StageLvNum = Info.ChargeStageLock - 1;
                    continue;
                }

                var MissonLv = Manager.Instance.GetStageStar(Manager.Instance.GetPlayerNum(), i, _stageNum);
                if (MissonLv <= 7)
                {
                    Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.StageLv_0, i, false);
                    StageLvNum = i;
                    break;
                }
            }
        }

        ShowStageLvLock(_stageNum);
        SetStageLv(StageLvNum);
        ScrollViewPos_Update(CurrentNum);
    }

    /// <summary>
    /// Checks every level except the last. Once a level with a value other than 8 is seen, every
    /// later level is shown locked. A value of 7 shows the unlock button. Example: values [8, 7, 5]
    /// give level 0 unlocked, level 1 locked with its unlock button shown, and level 2 locked.
    /// </summary>
    void ShowStageLvLock(int _stageNum)
    {
        bool StagePopupNextDisable = false; //레벨잠금 해제할 수 없으면 그만
        bool ShowUnLock = false;    //해제 버튼 출력 여부
        for (int i = 0; i < Info.StageLvCount - 1; i++)
        {
            if (!sc_ui_MapInfo.GetStageLevel(i, _stageNum))
            {
                sc_ui_MapInfo.LockActive(i, false);
                continue;
            }

            var MissonLv = Manager.Instance.GetStageStar(Manager.Instance.GetPlayerNum(), i, _stageNum);
            if (MissonLv != 8)
            {
                if (MissonLv == 7)
                {
                    ShowUnLock = true;
                    sc_ui_MapInfo.ShowLockOff(i);
                    Tuto_Unlock_Check();
                }

                StagePopupNextDisable = true;
            }

            sc_ui_MapInfo.LockActive(i, StagePopupNextDisable);
        }
        // If no level offered an unlock, the unlock button is hidden.
        if (!ShowUnLock)
            sc_ui_MapInfo.ShowLockOff(-1);
    }

    public void Tuto_LockOff(GameObject _go)
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        btn_LockOff(_go);
        _go.SetActive(false);
    }

    /// <summary>
    /// Unlocking level n opens level n + 1, so the paid check uses ChargeStageLock - 1 and shakes
    /// box n + 1. The full bonus of BonusMoney * 10 is saved at once, while ShadowMoney keeps the
    /// old amount so the label can count up.
    /// </summary>
    public void btn_LockOff(GameObject _go)
    {
        int n = int.Parse(_go.name.Split('@')[1]);

        if (n >= Info.ChargeStageLock - 1 && !Manager.Instance.GetAllStageLv())
        {
            sc_ui_MapInfo.Shake_LevelBox(n + 1);
            sc_Store_Main.Open(2);
            return;
        }

        sc_ui_MapInfo.go_img_Lock[n].SetActive(false);

        sc_ui_MapInfo.ShowLockOff(-1);

        if (Manager.Instance.GetPlayerNum() == 0)
        {
            ShadowMoney = Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.Money_0);
            Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, Info.BonusMoney * 10, true);
        }
        else
        {
            ShadowMoney = Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.Money_1);
            Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_1, Info.BonusMoney * 10, true);
        }

        // Set before Save_StageStar, which reads the stage back from Manager.
        Manager.Instance.SetCurrentStageNum(CurrentNum);

        Manager.Instance.Save_StageStar(Manager.Instance.GetPlayerNum(), Manager.Instance.GetStageLv(), Manager.Instance.GetCurrentStageNum(), 8);

        //스테이지 해금에 대한 보상 정산은 별을 날아오게 한 후 처리하게 한다.
        sc_MoveMoneyCtl.Show(_go.transform.position, Label_MoneyCount.transform.parent.position, MoveMoneyDeathEvent);

        // Moves the selection to the level just opened.
        SetStageLv(n + 1);

        sc_ObjectShake.OnCameraShake_UI(EnumList.CAMERASHAKE.middle, true, tm_MenuCamera);

        // Loaded from Resources by path and left in the scene after spawning.
        GameObject resultFx = Instantiate(Resources.Load("Fx/fx_UnLock_01"), _go.transform.position, Quaternion.identity) as GameObject;
        resultFx.SetActive(true);

        Sound.Instance.Play(Sound.SOUNDMENU.UnLock);
    }


    /// <summary>
    /// Each call adds one BonusMoney, so the label reaches the saved total after ten calls.
    /// </summary>
    void MoveMoneyDeathEvent()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.GetMoney_0);
        ShadowMoney += Info.BonusMoney;
        Label_MoneyCount.text = ShadowMoney.ToString("#,##0");
        SetAlramActive_Gacha(Info.Gacha_1_Price <= ShadowMoney);
    }

    /// <summary>
    /// Plays the bubble sound on every true call, even when the alarm is already showing.
    /// </summary>
    void SetAlramActive_Gacha(bool _state)
    {
        if (_state)
            Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
        go_alram_Gacha.SetActive(_state);
    }
    #region stardpos

    void HideMoveStar()
    {
        sc_ui_MapInfo.HideMoveStar();
    }

    #endregion
    #region 뽑기

    public void btn_TutoGetItemBox()
    {
        HideTuto();
        btn_GetItemBox();
    }

    /// <summary>
    /// If the draw is not affordable, the money label and store button shake and nothing is
    /// charged. Otherwise the price is deducted and saved before the gacha view opens.
    /// </summary>
    public void btn_GetItemBox()
    {
        if (!Manager.Instance.GetGachaPrice(Manager.Instance.GetPlayerNum()))
        {
            sc_ObjectShake.OnCameraShake_UI(EnumList.CAMERASHAKE.strong, true, Label_MoneyCount.transform.parent);
            sc_ObjectShake.OnCameraShake_UI(EnumList.CAMERASHAKE.strong, true, go_btn_Store.transform);
            Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
            return;
        }

        Sound.Instance.Play(Sound.SOUNDMENU.GachaOpen);

        if (Manager.Instance.GetPlayerNum() == 0)
            Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0, -Info.Gacha_1_Price, true);
        else
            Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_1, -Info.Gacha_1_Price, true);

        Manager.Instance.Save_BaseInfo();
        ui_MoneyCount_Update();
        ModeChange(EnumList.MENU.Gacha);

        Manager.Instance.WeaponEquip_Init();
    }

    /// <summary>
    /// Refreshes every counter, because the gacha or store may have changed money, cash or
    /// upgrades.
    /// </summary>
    public void btn_GachaClose()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        ui_MoneyCount_Update();
        ui_CashCount_Update();
        alram_Upgread_Check();
        SetAlramActive_Gacha(Manager.Instance.GetGachaPrice(Manager.Instance.GetPlayerNum()));
        ModeChange(EnumList.MENU.Map);
    }

    #endregion

    public void btn_StoreOpen()
    {
        sc_Store_Main.Open(-1);
    }

    /// <summary>
    /// A key value of 1 shows the alarm; btn_Upgread sets it back to 0.
    /// </summary>
    void alram_Upgread_Check()
    {
        if (csKey.GetInt("ALRAM_UPGREAD") == 1)
        {
            Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
            go_alram_Upgread.SetActive(true);
        }
        else
            go_alram_Upgread.SetActive(false);
    }

    //튜토리얼
    void HideTuto()
    {
        for (int i = 0; i < go_TutoList.Length; i++)
        {
            go_TutoList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shown only to player 0 after max stage 3, and only when the first value from GetInventory(0,
    /// 0, 1) is negative.
    /// </summary>
    void Tuto_Gache_Check()
    {
        if (Manager.Instance.GetMaxStageNum() >= 3)
        {
            int[] Item = Manager.Instance.GetInventory(0, 0, 1);
            if (Manager.Instance.GetPlayerNum() == 0 && Item[0] < 0)
                ShowTuto(0);
        }
    }

    /// <summary>
    /// Tutorial 1 appears only while no stage has been cleared.
    /// </summary>
    void Tuto_Stage1_Check()
    {
        if (Manager.Instance.GetMaxStageNum() != 0)
            return;

        ShowTuto(1);
    }

    /// <summary>
    /// The text after '@' names the stage. Selecting stage 0 or 1 records the matching tutorial
    /// flag so it does not show again.
    /// </summary>
    public void Tuto_SelectStage(GameObject _go)
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        _go.SetActive(false);
        int num = int.Parse(_go.name.Split('@')[1]);
        SelectStage(num);

        if (num == 0)
        {
            Tuto_Stage1_Check();
            sc_ui_MapInfo.gameObject.SetActive(true);
            FileSaveLoad.SetTuto(EnumList.TUTOLIST.StageSelect0, true);
        }
        else if (num == 1)
            FileSaveLoad.SetTuto(EnumList.TUTOLIST.StageSelect1, true);
    }

    /// <summary>
    /// For a new save, plays cutscene 0 with the camera locked at a fixed point and hides the map
    /// info. Setting the max cutscene to 1 keeps this from repeating.
    /// </summary>
    void Tuto_Cutscene_Check()
    {
        if (Manager.Instance.GetMaxCutsceneNum() == 0 && Manager.Instance.GetMaxStageNum() == 0)
        {
            sc_TouchCamera.SetMoveLock(true);

            ModeChange(EnumList.MENU.Cutscene);
            sc_ct_CutsceneList.Show(0);
            // Runs after SetStage in Start, so this camera move replaces the one to the stage
            // marker.
            sc_TouchCamera.OnCameraMove(new Vector3(10.5f, 0.8f, 0));

            ui_StageBtn_Update();
            Manager.Instance.SetMaxCutsceneNum(1);

            sc_ui_MapInfo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tutorial 2 is shown for max stage 1 to 3 until Upgread_Start is recorded.
    /// </summary>
    void Tuto_Upgread_Check()
    {
        if (Manager.Instance.GetMaxStageNum() > 3)
            return;

        if (Manager.Instance.GetMaxStageNum() > 0
            && !FileSaveLoad.GetTuto(EnumList.TUTOLIST.Upgread_Start))
        {
            ShowTuto(2);
        }

    }
    /// <summary>
    /// After the upgrade tutorial and before StageSelect1 is recorded, the camera is locked and
    /// tutorial 5 is shown.
    /// </summary>
    void Tuto_Stage1Check()
    {
        if (Manager.Instance.GetMaxStageNum() > 3)
            return;
        if (FileSaveLoad.GetTuto(EnumList.TUTOLIST.Upgread_Start)
            && !FileSaveLoad.GetTuto(EnumList.TUTOLIST.StageSelect1))
        {
            sc_TouchCamera.SetMoveLock(true);

            ShowTuto(5);
        }
    }
    /// <summary>
    /// Skipped on stage 0. The flag is saved as soon as the tutorial is shown, so it appears only
    /// once.
    /// </summary>
    void Tuto_Unlock_Check()
    {
        if (Manager.Instance.GetCurrentStageNum() == 0)
            return;
        if (!FileSaveLoad.GetTuto(EnumList.TUTOLIST.Unlock))
        {
            ShowTuto(3);
            FileSaveLoad.SetTuto(EnumList.TUTOLIST.Unlock, true);
        }
    }

    /// <summary>
    /// Exactly one tutorial is left active; an index past the list hides them all.
    /// </summary>
    void ShowTuto(int _n)
    {
        Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
        for (int i = 0; i < go_TutoList.Length; i++)
        {
            if (_n == i)
                go_TutoList[i].SetActive(true);
            else
                go_TutoList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the labels that a store purchase may have changed before the store closes.
    /// </summary>
    public void btn_StoreClose()
    {
        ui_CashCount_Update();
        ui_MoneyCount_Update();
        ui_StarCount_Update();

        sc_Store_Main.btn_Close();
    }

    void Tuto_Review_Check()
    {
        // The review prompt opens past max stage 6 until the Review tutorial flag is set.
        if (Manager.Instance.GetMaxStageNum() > 6 && !FileSaveLoad.GetTuto(EnumList.TUTOLIST.Review))
            sc_Menu_Review.Open();
    }
}
