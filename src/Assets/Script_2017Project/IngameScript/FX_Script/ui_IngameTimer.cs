/*
 * Counts down whole seconds on a label, plays a tick at the start and at each change of the shown
 * number, and hides itself when the time reaches zero.
 */
using UnityEngine;

public class ui_IngameTimer : MonoBehaviour
{
    public UILabel Label_Time;

    private float Timer;
    private float Cut;
    private bool bStart;

	void Update () 
    {
        if (bStart == false)
        {
            return;
        }
        Timer -= Time.deltaTime;
        if (Cut > Mathf.Ceil(Timer))
        {
            Sound.Instance.Play(Sound.SOUNDMENU.ui_Count);
            Cut = Mathf.Ceil(Timer);
            Label_Time.text = Timer.ToString("F0");
        }

        if (Timer <= 0)
        {
            gameObject.SetActive(false);
        }

	}

    /// <summary>
    /// 타이머 시작
    /// </summary>
    public void OnStart(float _time)
    {
        bStart = true;
        // The extra 0.9 s and Cut = _time delay the first change. For 3, the label shows "3" until
        // Timer reaches 2.0, then "2" and "1", and it ticks once more on the frame it hides.
        Timer = _time+0.9f;
        Cut = _time;
        Label_Time.text = ((int)Timer).ToString();
        gameObject.SetActive(true);

        Sound.Instance.Play(Sound.SOUNDMENU.ui_Count);
    }
}
