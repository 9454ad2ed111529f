/*
 * Drives one numbered stage or cutscene button on the map. Outside callers set its Type, its lock
 * or select state, its size, its cleared levels and its click callback. OnClick then plays the
 * small button sound and passes Num either to the cutscene callback, together with StageUnLockNum,
 * or to the stage callback, depending on Type.
 */
using UnityEngine;

// Number button of a stage or cutscene on the map; follows its Menu_MeshStageNum
public class ui_StageBtn : MonoBehaviour
{
    public UILabel Label_Num;
    public GameObject go_Lock;
    public GameObject go_Select;
    public GameObject[] go_ClearLvList;

    public int StageUnLockNum;

    /// <summary>
    /// Any Type other than Cutscene sends clicks to the stage callback, so the Map default makes
    /// this a stage button until SetType changes it.
    /// </summary>
    private EnumList.MENU Type = EnumList.MENU.Map;
    private Menu_MeshStageNum.STATE State = Menu_MeshStageNum.STATE.None;
    private int Num;
    private Delegate_Void_SetInt Event_StageClick;
    private Delegate_Void_SetInt2 Event_CutsceneClick;

    public void SetType(EnumList.MENU _type)
    {
        this.Type = _type;
    }

    public void SetState(Menu_MeshStageNum.STATE _state)
    {
        this.State = _state;
        // Lock and Select each show their own marker, and any other state hides both.
        this.go_Lock.SetActive(_state == Menu_MeshStageNum.STATE.Lock);
        this.go_Select.SetActive(_state == Menu_MeshStageNum.STATE.Select);
    }

    public void SetSize(float _size)
    {
        this.transform.localScale = new Vector3(_size, _size, _size);
    }

    // highest level cleared, -1 none
    public void SetClearLv(int _lv)
    {
        for (int i = 0; i < this.go_ClearLvList.Length; i++)
        {
            // Example: with three markers and _lv 1, markers 0 and 1 show and marker 2 hides; with
            // _lv -1 all three hide.
            this.go_ClearLvList[i].SetActive(i <= _lv);
        }
    }

    public void SetStageClickEvent(int _stageNum, Delegate_Void_SetInt _clickEvent)
    {
        this.Num = _stageNum;
        this.Event_StageClick = _clickEvent;
    }

    public void SetCutsceneClickEvent(int _cutsceneNum, int _unLockStageNum, Delegate_Void_SetInt2 _clickEvent)
    {
        // Num is shared with SetStageClickEvent, so whichever of the two setters runs last decides
        // the number that gets reported.
        this.Num = _cutsceneNum;
        this.StageUnLockNum = _unLockStageNum;
        this.Event_CutsceneClick = _clickEvent;
    }

    // NGUI click; a locked button does nothing
    public void OnClick()
    {
        if (this.State == Menu_MeshStageNum.STATE.Lock) { return; }

        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
        if (this.Type == EnumList.MENU.Cutscene)
        {
            if (this.Event_CutsceneClick != null) { this.Event_CutsceneClick(this.Num, this.StageUnLockNum); }
        }
        else if (this.Event_StageClick != null)
        {
            this.Event_StageClick(this.Num);
        }
    }
}
