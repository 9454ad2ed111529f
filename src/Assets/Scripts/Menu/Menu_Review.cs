/*
 * Counts calls to Open in a stored key and shows the review prompt only once the value read
 * exceeds 10. Both buttons hide the prompt and turn the effect camera back on. The review button
 * also opens the app's store listing and records a tutorial flag.
 */
using UnityEngine;

public class Menu_Review : MonoBehaviour
{
    public GameObject go_EffectCamera;

    public void Open()
    {
        int num = csKey.GetInt("REVIEWNUM");
        csKey.SetInt("REVIEWNUM", num + 1);

        // The count is read before it is incremented, so the check uses the value from the
        // previous calls.
        if (num > 10)
        {
            gameObject.SetActive(true);
            go_EffectCamera.SetActive(false);
        }
    }

    public void btn_Review()
    {
        Application.OpenURL("market://details?id=com.VelveTec.DeadRain");

        gameObject.SetActive(false);

        FileSaveLoad.SetTuto(EnumList.TUTOLIST.Review, true);
        btn_Close();


    }

    public void btn_Close()
    {
        gameObject.SetActive(false);
        go_EffectCamera.SetActive(true);
    }
}
