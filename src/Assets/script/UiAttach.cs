/*
 * Shows a button icon through Manager while the player stands within 2 units horizontally of this
 * object, only during gameplay. IconNum holds the handle returned by ShowIcon, with -1 meaning
 * none shown. Leaving range or disabling the object releases the icon.
 */
using UnityEngine;

public class UiAttach : MonoBehaviour {
    public Transform tm_Ui_IconPos;
    int IconNum;
    public EnumList.BTNLIST IconType = EnumList.BTNLIST.btn_Hammer;

    void Update()
    {
        if(!Manager.Instance.isGamePlay())
        {
            return;
        }

        PlayerCheck();
    }

    void OnEnable()
    {
        IconNum = -1;
    }

    void OnDisable()
    {
        IconHide();
    }

    void PlayerCheck()
    {
        float x = Manager.Instance.GetPlayerPosX();
        float dist = Info.Distance(x, transform.position.x);
        // The current handle is passed back each frame so Manager can reuse it; the returned value
        // replaces it.
        if(dist < 2f)
        {
            IconNum = Manager.Instance.ShowIcon(IconType, IconNum, tm_Ui_IconPos.position);
        }
        else
        {
            if(IconNum >= 0)
            {
                Manager.Instance.IconHide(IconType, IconNum);
                IconNum = -1;
            }
        }
    }

    void IconHide()
    {
        if (IconNum >= 0)
        {
            Manager.Instance.IconHide(IconType, IconNum);
            IconNum = -1;
        }
    }
}
