using UnityEngine;

// Cutscene viewer of the map: one page object per cutscene
public class ct_CutsceneList : MonoBehaviour
{
    public GameObject[] go_CutsceneList;

    public void Show(int _num)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < go_CutsceneList.Length; i++)
        {
            go_CutsceneList[i].SetActive(i == _num);
        }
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
