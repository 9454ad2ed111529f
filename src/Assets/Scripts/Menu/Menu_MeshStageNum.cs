/*
 * Places a stage or cutscene marker on the map. In the editor it shows a TextMesh with the number
 * taken from the object name. At play time, Init spawns a follower button that carries the label,
 * the click events, the state and the clear level. The number is the part of the GameObject name
 * after '@', so the name must contain '@' followed by an integer. Init must run before the setters
 * and before the per-frame resize, which shrinks the button as it gets farther from the camera
 * rig.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Menu_MeshStageNum : MonoBehaviour
{
    public STATE State = STATE.None;

    public int Num;
    public int Cutscene_StageUnLockNum;
    public TYPE Type;

    public TextMesh TextMesh_StageNum;

    public GameObject go_Spawn_StageNum;
    public Transform tm_StageNumParent;

    private FollowText ft_StageNum;
    private GameObject go_StageNum;
    private ui_StageBtn sc_ui_StageBtn;
    public Material[] MtlList;

    private bool bInit;

    private Transform Tm;
    private Transform Tm_Camera;

    public enum STATE
    {
        Select,
        None,
        Lock,
        Cutscene,
    }


    public enum TYPE
    {
        Stage,
        Cutscene,
    }

    public void Init(Camera _gameCamera, Camera _uiCamera)
    {
        if (bInit) { return; }
        bInit = true;
        // A name such as 'x@5' gives Num 5. A name without '@' throws IndexOutOfRangeException,
        // and a non-integer part throws FormatException.
        this.Num = int.Parse(this.gameObject.name.Split('@')[1]);
        this.Tm = this.transform;

        // Distance is measured against the camera's parent, not against the camera itself.
        this.Tm_Camera = _gameCamera.transform.parent;

        if (this.go_StageNum == null)
        {
            this.go_StageNum = Instantiate(this.go_Spawn_StageNum, this.Tm.position, Quaternion.identity);
            this.go_StageNum.transform.parent = this.tm_StageNumParent;
            this.ft_StageNum = this.go_StageNum.GetComponent<FollowText>();
            this.ft_StageNum.SetCamera_Init(_gameCamera, _uiCamera);
            this.ft_StageNum.SetPos(this.Tm.position);

            this.sc_ui_StageBtn = this.go_StageNum.GetComponent<ui_StageBtn>();

            // Numbers 40 and up show '-'. Below that the label is one-based, so Num 0 shows '1'.
            if (this.Num >= 40)
            {
                this.sc_ui_StageBtn.Label_Num.text = "-";
            }
            else
            {
                this.sc_ui_StageBtn.Label_Num.text = (this.Num + 1).ToString();
            }

        

            // The spawned object is renamed by type and number, and the button is told which menu
            // it belongs to.
            if (this.Type == TYPE.Stage)
            {
                this.go_StageNum.name = "ngui_StageNum_" + this.Num;
                this.sc_ui_StageBtn.SetType(EnumList.MENU.Map);
            }
            else
            {
                this.go_StageNum.name = "ngui_CutScene_" + this.Num;
                this.sc_ui_StageBtn.SetType(EnumList.MENU.Cutscene);
            }
        }
    }

    /// <summary>
    /// Both click setters need Init to have run first, because sc_ui_StageBtn stays null until the
    /// button is spawned.
    /// </summary>
    public void SetStageClickEvent(Delegate_Void_SetInt _clickEvent)
    {
        this.sc_ui_StageBtn.SetStageClickEvent(this.Num, _clickEvent);
    }

    public void SetCutsceneClickEvent(Delegate_Void_SetInt2 _clickEvent)
    {
        this.sc_ui_StageBtn.SetCutsceneClickEvent(this.Num, this.Cutscene_StageUnLockNum, _clickEvent);
    }

    private void OnEnable()
    {
        // At play time the editor label is hidden, because the spawned button shows the number. In
        // edit mode (ExecuteInEditMode) the label is rebuilt from the name each time the object is
        // enabled.
        if (Application.isPlaying)
        {
            this.TextMesh_StageNum.gameObject.SetActive(false);
        }
        else
        {
            this.TextMesh_StageNum.gameObject.SetActive(true);
            this.TextMesh_StageNum.text = (int.Parse(this.gameObject.name.Split('@')[1]) + 1).ToString();
        }
    }

    void Update()
    {
        // Resizing runs only in play mode, and run_DistanceSize_Update also waits for Init.
        if (!Application.isPlaying) { return;  }
        run_DistanceSize_Update();
    }

    public void SetStageClearLv(int _lv)
    {
        this.sc_ui_StageBtn.SetClearLv(_lv);
    }

    public void SetStage(STATE _state)
    {
        this.sc_ui_StageBtn.SetState(_state);
    }

    private void run_DistanceSize_Update()
    {
        if (!bInit) { return;  }
        // Uses Manhattan distance in x and y. A distance of 2 gives size 1.2 - 0.6 = 0.6, and any
        // distance above about 3.67 is clamped to 0.1.
        float distance = System.Math.Abs(this.Tm.position.x - this.Tm_Camera.position.x) + System.Math.Abs(this.Tm.position.y - this.Tm_Camera.position.y);
        float size = 1.2f - (distance * 0.3f);
        if(size < 0.1f) { size = 0.1f; }
        this.sc_ui_StageBtn.SetSize(size);
    }
}
