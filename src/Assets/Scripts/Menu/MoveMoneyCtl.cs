/*
 * Moves the group to a start point and launches every child icon toward the same end with the same
 * death callback, so the callback fires once per icon. Hide disables the icons, which also
 * triggers their disable effects and callbacks.
 */
using UnityEngine;

public class MoveMoneyCtl : MonoBehaviour
{
    public MoveMoney[] sc_ui_MoveMoneyList;

    public void Show(Vector3 _startPos, Vector3 _endPos, Delegate_Void _deathEvent)
    {
        this.gameObject.SetActive(true);
        this.transform.position = _startPos;

        for (int i = 0; i < this.sc_ui_MoveMoneyList.Length; i++)
        {
            sc_ui_MoveMoneyList[i].SetEndPos(_endPos, _deathEvent);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < this.sc_ui_MoveMoneyList.Length; i++)
        {
            this.sc_ui_MoveMoneyList[i].gameObject.SetActive(false);
        }
    }
}
