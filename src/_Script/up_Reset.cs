/*
 * Pause-time popup that lets the player choose inventory categories and reset the stars spent on
 * them. The reset is paid either by a rewarded ad once a cooldown has passed or by cash. Open
 * pauses the game, rebuilds the star totals per category and the button states, and a successful
 * reset calls the caller's delegate. Toggling a category updates the selected star total, the
 * price and the colors. Update keeps the ad countdown current.
 */
using UnityEngine;

public class up_Reset : MonoBehaviour
{
    public GameObject[] go_InvenList;
    public UISprite[] img_CheckList;
    public UISprite[] img_ItemBgList;
    public UILabel[] Label_UseStarList;
    public UISprite[] img_Btn_Bg;
    public UILabel Label_AdTime;
    Delegate_Void Event_Reset;
    bool InvenBgStageAll;
    bool[] InvenBgState = new bool[4];
    Color LockColor = Info.GetColor(50, 50, 50);
    // 초기화 광고
    int AdTime;
    bool bVideoTime;
    public UILabel Label_CashCount;
    public UILabel Label_Price;
    int SelectStarCount;
    int[] InventStarCount = new int[4];
    // 튜토리얼
    public GameObject[] go_TutoList;
    bool bTuto;
    bool[] TutoStateList = new bool[4];
    int ShowTutoNum;

    public void Open(Delegate_Void _event)
    {
        // The time scale set to 0 here is set back to 1 only in btn_Close.
        Time.timeScale = 0;
        SelectStarCount = 0;
        gameObject.SetActive(true);
        Event_Reset = _event;

        Tuto_Check();

        ui_InvenBg_Init();
        ui_InvenBg_Update();
        ui_InvenUseStar_Update();
        ui_btn_ResetState_Init();
        ui_CashCount_Update();

        ShowTuto();
    }
    // 튜토리얼
    void Tuto_Check()
    {
        ShowTutoNum = 0;

        bTuto = FileSaveLoad.GetTuto(EnumList.TUTOLIST.Reset);

        for(int i = 0; i < 4; i++)
        {
            TutoStateList[i] = false;
        }
    }
    void SetTutoState(int _starCount, int _tutoNum)
    {
        // A tutorial step is marked only for a category with spent stars and only while the
        // tutorial is not yet flagged as seen. The saved flag is set as soon as any step is
        // marked.
        if (bTuto == false && _starCount > 0)
        {
            if (_tutoNum >= 4)
                return;

            FileSaveLoad.SetTuto(EnumList.TUTOLIST.Reset, true);
            TutoStateList[_tutoNum] = true;
        }
    }
    /// <summary>
    /// Skips unmarked steps by recursion until it shows one marked bubble or passes index 3, so
    /// each call shows at most one bubble.
    /// </summary>
    public void ShowTuto()
    {
        if (ShowTutoNum >= 4)
            return;

        if(TutoStateList[ShowTutoNum] == true)
        {
            Sound.Instance.Play(Sound.SOUNDMENU.SpeechBubbleOpen);
            go_TutoList[ShowTutoNum].SetActive(true);
            ShowTutoNum++;
        }
        else
        {
            ShowTutoNum++;
            ShowTuto();
        }
    }
    public void btn_ShowTuto(GameObject _go)
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);

        // The category index is the text after '@' in the button's name, so "Btn@2" gives 2. A
        // name without '@' makes the indexing throw.
        int num = int.Parse(_go.name.Split('@')[1]);
        ui_btn_Check_Update(num);
        Label_Price.text = GetPrice().ToString();

        _go.SetActive(false);
        ShowTuto();
    }

    void Update()
    {
        AdTime_Update();
    }

    void ui_InvenBg_Init()
    {
        for (int i = 0; i < InvenBgState.Length; i++)
        {
            InvenBgState[i] = false;
        }
    }
    void ui_InvenBg_Update()
    {
        InvenBgStageAll = false;
        for (int i = 0; i < InvenBgState.Length; i++)
        {
            if (InvenBgState[i])
            {
                img_CheckList[i].color = Color.white;
                img_ItemBgList[i].color = Color.white;
                InvenBgStageAll = true;
            }
            else
            {
                img_CheckList[i].color = LockColor;
                img_ItemBgList[i].color = LockColor;
            }
        }

        ui_btn_ResetState_Color();
    }
    void ResetStarCount_Update()
    {
        SelectStarCount = 0;
        for(int i = 0; i < InvenBgState.Length; i++)
        {
            if(InvenBgState[i] == true)
            {
                SelectStarCount += InventStarCount[i];
            }
        }
    }
    int GetPrice()
    {
        // The price is a fifth of the selected stars, rounded down, with a minimum of 20. For
        // example, 150 stars cost 30, and 80 stars give 16, which is raised to 20.
        int price = (int)(SelectStarCount * 0.2f);
        if (price < 20)
            price = 20;

        return price;
    }

    void ui_btn_ResetState_Init()
    {
        Manager.Instance.SaveAddVideTime();
        // The ad becomes available once this stored time plus the manager's added video time
        // reaches Info.AD_VideoTime_Reset.
        AdTime = csKey.GetVideoTime(csKey.VIDETIMELIST.StartReset);
        ui_btn_ResetState_Color();
    }
    void ui_btn_ResetState_Color()
    {
        // Video
        if (Manager.Instance.GetAddVideoTime() + AdTime >= Info.AD_VideoTime_Reset)
        {
            // The ad button is lit only when the cooldown has passed and at least one category is
            // selected. bVideoTime being true means the ad cannot be used yet.
            Label_AdTime.text = string.Empty;
            if (InvenBgStageAll == true)
            {
                bVideoTime = false;
                img_Btn_Bg[0].color = Color.white;
            }
            else
            {
                bVideoTime = true;
                img_Btn_Bg[0].color = LockColor;
            }
        }
        else
        {
            bVideoTime = true;
            Label_AdTime.text = GetVideoTime();
            img_Btn_Bg[0].color = LockColor;
        }
                
        // Cash
        if (Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount) >= GetPrice() && InvenBgStageAll == true)
            img_Btn_Bg[1].color = Color.white;
        else
            img_Btn_Bg[1].color = LockColor;
    }
    /// <summary>
    /// Counts down from 14:59 using the elapsed seconds. For example, 125 elapsed seconds give min
    /// 2 and sec 5, shown as "12 : 54".
    /// </summary>
    string GetVideoTime()
    {
        int min = (AdTime + (int)Manager.Instance.GetAddVideoTime()) / 60;
        int sec = AdTime + (int)Manager.Instance.GetAddVideoTime() - (min * 60);

        string strSec = (59 - sec) < 10 ? "0" + (59 - sec) : (59 - sec).ToString();

        return (14 - min).ToString() + " : " + strSec;
    }

    void ui_InvenUseStar_Update()
    {
        for(int i = 0; i < Label_UseStarList.Length; i++)
        {
            int count = 0;
            // Category i reads inventory type i + 1 and sums the player's spent stars over every
            // item of that type. The total is cached for pricing.
            for(int j = 0; j < Info.GetInvenItemCount(i + 1); j++)
            {
                count += Manager.Instance.GetUseStarCount(Manager.Instance.GetPlayerNum(), i + 1, j);
            }
            InventStarCount[i] = count;

            // 튜토리얼
            SetTutoState(count, i);

            Label_UseStarList[i].text = count.ToString();
        }
    }

    void AdTime_Update()
    {
        if (bVideoTime == true)
        {
            // Once the cooldown passes, this clears the label and lights the button if a category
            // is selected; until then the countdown text refreshes every frame.
            if (Manager.Instance.GetAddVideoTime() + AdTime > Info.AD_VideoTime_Reset)
            {
                Label_AdTime.text = string.Empty;

                if (InvenBgStageAll == true)
                {
                    bVideoTime = false;
                    img_Btn_Bg[0].color = Color.white;
                }
                else
                {
                    img_Btn_Bg[0].color = LockColor;
                }
            }
            else
            {
                Label_AdTime.text = GetVideoTime();
            }
        }
    }

    public void btn_Check(GameObject _go)
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        int num = int.Parse(_go.name.Split('@')[1]);
        ui_btn_Check_Update(num);

        ResetStarCount_Update();

        Label_Price.text = GetPrice().ToString();
    }
    void ui_btn_Check_Update(int _num)
    {
        InvenBgState[_num] = !InvenBgState[_num];
        // Turning the row off and on again reruns its OnEnable handlers.
        go_InvenList[_num].SetActive(false);
        go_InvenList[_num].SetActive(true);
        ResetStarCount_Update();
        ui_InvenBg_Update();
    }
    public void btn_Reset(GameObject _go)
    {
        if (InvenBgStageAll == false)
            return;

        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        int num = int.Parse(_go.name.Split('@')[1]);

        // Button 0 is the ad: the stored video time is zeroed before the ad is shown, and the
        // reset runs only through the reward callback. Button 1 spends cash, saves, and resets
        // immediately.
        if(num == 0)
        {
            if (bVideoTime == true)
                return;

            Manager.Instance.SaveAddVideTime();
            csKey.ZeroVideoTime(csKey.VIDETIMELIST.StartReset);
            UnityAdsHelper.Instance.SetRewardEvent(OnReset);
            UnityAdsHelper.Instance.ShowRewardedAd();
        }
        else if (num == 1)
        {
            if (Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount) >= GetPrice())
            {
                Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount, -GetPrice(), true);
                Manager.Instance.Save_BaseInfo();
                OnReset();
            }
        }
    }
    /// <summary>
    /// Closing first restores the time scale, and only then does the delegate run.
    /// </summary>
    void OnReset()
    {
        btn_Close();
        if (Event_Reset != null)
            Event_Reset();
    }

    public void btn_Close()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
    public void ui_CashCount_Update()
    {
        Label_CashCount.text = Manager.Instance.GetBaseInfo(EnumList.BASEINFOTYPE.CashCount).ToString("#,#0");
    }

    public bool GetInvenBgState(int _n)
    {
        return InvenBgState[_n];
    }
}
