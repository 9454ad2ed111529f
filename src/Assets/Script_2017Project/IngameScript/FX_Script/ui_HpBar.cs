/*
 * Shows a floating health bar that follows a target. HpInit activates it and attaches the
 * FollowText. HpUpdate re-targets only when the transform changes, sets the fill, and lowers
 * sc_Hide.currentTime by 2, clamped at 0, so 1.5 becomes 0.
 */
using UnityEngine;

public class ui_HpBar : MonoBehaviour
{
    public UISprite img_Hpbar;
    public FollowText sc_Follow;
    public Hide sc_Hide;

    private TweenScale tw_Scale;


	// Use this for initialization
	void Start () 
    {
        tw_Scale = GetComponent<TweenScale>();

	}

    /// <summary>
    /// 체력바 업데이트
    /// </summary>
    public void HpUpdate(Transform _tm,float _sizeY,float _amount)
    {
        if (sc_Follow.Tm_Target != _tm)
        {
            sc_Follow.SetTarget(_tm, _sizeY);
        }
        gameObject.SetActive(true);
        img_Hpbar.fillAmount = _amount;
        sc_Hide.currentTime -= 2;
        if (sc_Hide.currentTime < 0)
        {
            sc_Hide.currentTime = 0;
        }
    }

    /// <summary>
    /// 체력바 이전체력설정
    /// </summary>
    public void HpInit(Transform _tm, float _sizeY)
    {
        gameObject.SetActive(true);
        sc_Follow.SetTarget(_tm, _sizeY);
    }


    void OnEnable()
    {
        // tw_Scale is assigned only in Start, which runs after the first OnEnable, so the first
        // activation skips this tween reset.
        if (tw_Scale != null)
        {
            tw_Scale.tweenFactor = 0;
            tw_Scale.enabled = true;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
