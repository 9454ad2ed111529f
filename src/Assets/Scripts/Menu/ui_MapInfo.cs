/*
 * Drives a stage's level panel. Show or enabling the panel resets it, and Update then reveals the
 * level boxes one at a time, 0.15 seconds apart, skipping levels the stage data marks unavailable.
 * Each revealed box gets its stars coloured from the saved star count. If OnObtainStar has flagged
 * that level, the newly won stars fly from the box to tm_StarPos. The stage data is a resource
 * loaded once for the current player. The other methods handle the selection tint, the lock icons
 * and shaking a box.
 */
using UnityEngine;

public class ui_MapInfo : MonoBehaviour
{
    /// <summary>
    /// Level boxes indexed by level. run_ShowLevel uses levels 0 to 3, and SelectLevel loops up to
    /// Info.StageLvCount.
    /// </summary>
    public GameObject[] go_ui_Level;
    public GameObject[] go_img_Lock;
    public GameObject[] go_img_LockOff;
    public UILabel[] Label_CM;

    public UISprite[] img_Bg;
    public UISprite[] img_Level0_Star;
    public UISprite[] img_Level1_Star;
    public UISprite[] img_Level2_Star;
    public UISprite[] img_Level3_Star;

    public GameObject[] go_img_Select;

    public Transform tm_StarPos;
    public MoveStar[] sc_MoveStar;

    private ObjectShake sc_ObjectShake = new ObjectShake();
    /// <summary>
    /// Button tint for unselected levels at or above Info.ChargeStageLock.
    /// </summary>
    private Color SelectNo_HightLv = Info.GetColor(75.0f, 112.0f, 77.0f);

    private bool bShow;
    private float ShowTime;
    private int ShowLevelNum;

    private int StageNum;
    private int PlayerNum;

    private bool bObtainStar = false;
    private int ObtainLevel;
    /// <summary>
    /// Per-star flags for newly won stars. OnObtainStar replaces this array with the caller's own
    /// array, so later changes the caller makes are seen here.
    /// </summary>
    private bool[] ObtainStar = new bool[3];

    private StageLevel info_StageLevel;

    void OnEnable()
    {
        this.ui_Show();
    }

    /// <summary>
    /// Returns whether the level is available for the stage, and treats any level outside 0–3 as
    /// available. info_StageLevel must be loaded first.
    /// </summary>
    public bool GetStageLevel(int _lv, int _stage)
    {
        switch (_lv)
        {
            case 0: return this.info_StageLevel.Lv0[_stage];
            case 1: return this.info_StageLevel.Lv1[_stage];
            case 2: return this.info_StageLevel.Lv2[_stage];
            case 3: return this.info_StageLevel.Lv3[_stage];
            default: return true;
        }
    }

    public void Init()
    {
        this.Info_StageLevel_Init();
    }

    private void Info_StageLevel_Init()
    {
        if (this.info_StageLevel == null)
        {
            // Loads only once. The asset name ends in the player number, so a later player change
            // is not picked up while the field is set.
            this.info_StageLevel = Resources.Load("Info/StageLevel_" + Manager.Instance.GetPlayerNum()) as StageLevel;
        }
    }

    void Update()
    {
        this.run_ShowLevel();
        this.sc_ObjectShake.run_CameraShake();
    }

    public void OnObtainStar(int _level, bool[] _star)
    {
        this.bObtainStar = true;
        this.ObtainLevel = _level;
        this.ObtainStar = _star;
    }

    public void Show(int _playerNum, int _stageNum)
    {
        StageNum = _stageNum;
        PlayerNum = _playerNum;
        ui_Show();
    }

    private void ui_Show()
    {
        this.bShow = true;
        this.ShowTime = 0.0f;
        this.ShowLevelNum = 0;

        // The data must be loaded before the reveal starts, because run_ShowLevel reads it on the
        // following frames.
        this.Info_StageLevel_Init();

        for (int i = 0; i < this.go_ui_Level.Length; i++)
        {
            this.go_ui_Level[i].SetActive(false);
        }
    }

    private void run_ShowLevel()
    {
        if (!this.bShow) { return; }

        this.ShowTime += Time.deltaTime;

        // Each step waits 0.15 seconds. An unavailable level advances the index without resetting
        // the timer, so it is skipped on the very next frame.
        if (this.ShowTime > 0.15f)
        {
            switch (this.ShowLevelNum)
            {
                case 0:
                    if (!this.info_StageLevel.Lv0[this.StageNum])
                    {
                        this.ShowLevelNum++;
                        return;
                    }
                    break;
                case 1:
                    if (!this.info_StageLevel.Lv1[this.StageNum])
                    {
                        this.ShowLevelNum++;
                        return;
                    }
                    break;
                case 2:
                    if (!this.info_StageLevel.Lv2[this.StageNum])
                    {
                        this.ShowLevelNum++;
                        return;
                    }
                    break;
                case 3:
                    if (!this.info_StageLevel.Lv3[this.StageNum])
                    {
                        // An unavailable level 3 ends the reveal outright.
                        this.bShow = false;
                        return;
                    }
                    break;
            }

            // Stops once the index reaches the box count. With four boxes, showing level 3 sets
            // the index to 4, and the next step ends the reveal.
            if (this.ShowLevelNum >= this.go_ui_Level.Length)
            {
                this.bShow = false;
            }
            else
            {
                ShowStar(this.ShowLevelNum);
                this.go_ui_Level[this.ShowLevelNum].SetActive(true);
                this.ShowLevelNum++;
                this.ShowTime = 0.0f;
            }
        }
    }

    private void ShowObtainStar(int _num, int _lv, Vector3 _startPos)
    {
        // Only the level named by OnObtainStar launches stars, and only while the flag is set.
        if (_lv != this.ObtainLevel) { return; }
        if (!this.bObtainStar) { return; }

        if (this.ObtainStar[_num])
        {
            // The star index picks the MoveStar and also sets its launch delay.
            this.sc_MoveStar[_num].SetMove(_num, 1.5f, _startPos, this.tm_StarPos.position);
        }
    }

    private void ShowStar(int _level)
    {
        // The saved star value is turned into per-star flags, which set each star to yellow or
        // grey. Every star array needs at least as many entries as the result.
        bool[] result = Info.GetStar_bool(Manager.Instance.GetStageStar(PlayerNum, _level, StageNum));
        switch (_level)
        {
            case 0:
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i])
                    {
                        this.img_Level0_Star[i].color = new Color(1.0f, 1.0f, 0.0f);
                    }
                    else
                    {
                        this.img_Level0_Star[i].color = new Color(0.5f, 0.5f, 0.5f);
                    }
                    this.ShowObtainStar(i, _level, this.img_Level0_Star[i].transform.position);
                }
                break;
            case 1:
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i])
                    {
                        this.img_Level1_Star[i].color = new Color(1.0f, 1.0f, 0.0f);
                    }
                    else
                    {
                        this.img_Level1_Star[i].color = new Color(0.5f, 0.5f, 0.5f);
                    }

                    this.ShowObtainStar(i, _level, this.img_Level1_Star[i].transform.position);
                }
                break;
            case 2:
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i])
                    {
                        this.img_Level2_Star[i].color = new Color(1.0f, 1.0f, 0.0f);
                    }
                    else
                    {
                        this.img_Level2_Star[i].color = new Color(0.5f, 0.5f, 0.5f);
                    }

                    this.ShowObtainStar(i, _level, this.img_Level2_Star[i].transform.position);
                }
                break;
            case 3:
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i])
                    {
                        this.img_Level3_Star[i].color = new Color(1.0f, 1.0f, 0.0f);
                    }
                    else
                    {
                        this.img_Level3_Star[i].color = new Color(0.5f, 0.5f, 0.5f);
                    }

                    this.ShowObtainStar(i, _level, this.img_Level3_Star[i].transform.position);
                }
                break;

        }
    }

    public void SelectLevel(int _lv)
    {
        // The chosen level gets the select frame and a white tint. The other levels lose the frame
        // and are tinted grey below Info.ChargeStageLock, or SelectNo_HightLv from there up.
        for (int i = 0; i < Info.StageLvCount; i++)
        {
            if (_lv == i)
            {
                this.go_img_Select[i].SetActive(true);
                this.go_ui_Level[i].GetComponent<UIButton>().defaultColor = Color.white;
            }
            else
            {
                this.go_img_Select[i].SetActive(false);

                if (i < Info.ChargeStageLock)
                {
                    this.go_ui_Level[i].GetComponent<UIButton>().defaultColor = Info.GetColor(100.0f, 100.0f, 100.0f);
                }
                else
                {
                    this.go_ui_Level[i].GetComponent<UIButton>().defaultColor = this.SelectNo_HightLv;
                }


            }
        }
    }

    public void Shake_LevelBox(int _lv)
    {
        // The shake is applied to the box transform and advances each frame through
        // run_CameraShake in Update.
        this.sc_ObjectShake.OnCameraShake_UI(EnumList.CAMERASHAKE.strong, true, this.go_ui_Level[_lv].transform);
    }

    public void HideMoveStar()
    {
        // Clearing the flag stops later reveals from launching stars until OnObtainStar is called
        // again.
        this.bObtainStar = false;

        for (int i = 0; i < this.sc_MoveStar.Length; i++)
        {
            this.sc_MoveStar[i].gameObject.SetActive(false);
        }
    }

    public void SetMoveStarDeathEvent(Delegate_Void _deathEvent)
    {
        for (int i = 0; i < this.sc_MoveStar.Length; i++)
        {
            this.sc_MoveStar[i].SetMoveStarDeathEvent(_deathEvent);
        }
    }

    public void ShowLockOff(int _num)
    {
        // Only the given index shows its unlock image. An index outside the array hides them all.
        for (int i = 0; i < this.go_img_LockOff.Length; i++)
        {
            if (_num == i)
            {
                this.go_img_LockOff[i].SetActive(true);
            }
            else
            {
                this.go_img_LockOff[i].SetActive(false);
            }
        }
    }

    public void LockActive(int _num, bool _state)
    {
        this.go_img_Lock[_num].SetActive(_state);
    }
}
