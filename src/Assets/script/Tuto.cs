/*
 * Drives tutorial panels and a paged prologue by toggling GameObjects and the global time scale.
 * ShowTuto slows time and activates exactly one panel. Each close button restores normal speed and
 * hides every panel; the first two also trigger a gun attack or hammer action through Manager.
 * ShowPrologue freezes time and then steps pages via btn_NextPrologue until the list runs out.
 */
using UnityEngine;

public class Tuto : MonoBehaviour {

    public GameObject[] go_TutoList;
    public GameObject[] go_PrologueList;
    public GameObject go_PrologueBg;

    void Start () {
	
	}

    /// <summary>
    /// An _n outside the array hides every panel but still slows time to 0.1.
    /// </summary>
    public void ShowTuto(int _n)
    {
        Time.timeScale = 0.1f;
        for (int i = 0; i < go_TutoList.Length; i++)
        {
            if (i == _n)
                go_TutoList[i].SetActive(true);
            else
                go_TutoList[i].SetActive(false);
        }
    }

    public void btn_CloseTuto_0()
    {
        Time.timeScale = 1;
        Manager.Instance.btn_GunAttack(EnumList.DIR.None, 0);
        for (int i = 0; i < go_TutoList.Length; i++)
        {
            go_TutoList[i].SetActive(false);
        }
    }
    public void btn_CloseTuto_1()
    {
        Time.timeScale = 1;
        Manager.Instance.btn_Hammer();
        for (int i = 0; i < go_TutoList.Length; i++)
        {
            go_TutoList[i].SetActive(false);
        }
    }
    public void btn_CloseTuto_2()
    {
        Time.timeScale = 1;
        for (int i = 0; i < go_TutoList.Length; i++)
        {
            go_TutoList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Index of the last shown prologue page; ShowPrologue starts it at -1 so its first
    /// btn_NextPrologue call shows page 0.
    /// </summary>
    int ShowPrologueNum;
    public void ShowPrologue()
    {
        Time.timeScale = 0;
        ShowPrologueNum = -1;
        go_PrologueBg.SetActive(true);
        for (int i = 0; i < go_PrologueList.Length; i++)
        {
            go_PrologueList[i].SetActive(false);
        }
        btn_NextPrologue();
    }

    /// <summary>
    /// Earlier pages are not hidden when the next one activates; with three pages, the fourth call
    /// reaches index 3, hides all pages and the background, and hands time scale back to Manager.
    /// </summary>
    public void btn_NextPrologue()
    {
        ShowPrologueNum++;
        if (ShowPrologueNum >= go_PrologueList.Length)
        {
            for (int i = 0; i < go_PrologueList.Length; i++)
            {
                go_PrologueList[i].SetActive(false);
            }
            go_PrologueBg.SetActive(false);
            Manager.Instance.OnTimeScale(0.2f);
        }
        else
        {
            go_PrologueList[ShowPrologueNum].SetActive(true);
        }
    }
}
