using UnityEngine;
using System.Collections;

// Cutscene viewer of the map: one page object per cutscene; once a page has shown, the menu's close button
// (the last cutscene: its ending button)
public class ct_CutsceneList : MonoBehaviour
{
    public GameObject[] go_CutsceneList;
    public float ShowTime = 3f;
    IEnumerator co_Show;

    public void Show(int _num)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < go_CutsceneList.Length; i++)
        {
            go_CutsceneList[i].SetActive(i == _num);
        }
        if (co_Show != null)
            StopCoroutine(co_Show);
        co_Show = IE_Show(_num);
        StartCoroutine(co_Show);
    }

    IEnumerator IE_Show(int _num)
    {
        yield return Manager.WaitForSecondsIgnoreTimeScale(ShowTime);
        Menu menu = FindObjectOfType(typeof(Menu)) as Menu;
        if (_num == go_CutsceneList.Length - 1)
            menu.ShowBtnSceneEnding();
        else
            menu.ShowBtnSceneClose();
    }

    public void Hide()
    {
        for (int i = 0; i < go_CutsceneList.Length; i++)
        {
            go_CutsceneList[i].SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
