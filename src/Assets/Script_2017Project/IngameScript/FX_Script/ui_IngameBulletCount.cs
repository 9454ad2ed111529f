/*
 * Shows a floating bullet counter above a transform, with an optional reload bar and a hammer gun
 * gauge. Each count call reactivates the object, re-targets the FollowText, restarts the pop-in
 * scale tween and extends LifeTime, which Update counts down before hiding the object.
 * Bullet_GunLoad also starts a reload bar that drains over the load time and keeps the counter
 * alive until the bar ends, while BulletCount_Update cancels it. An empty count starts a strong
 * shake of tm_ShakeTarget, which the ObjectShake instance advances every frame.
 */
using UnityEngine;

public class ui_IngameBulletCount : MonoBehaviour
{
    public TweenScale sc_TweenScale;
    public FollowText sc_FollowText;

    public UILabel Label_CurrentCount;
    public UILabel Label_TotalCount;

    public Transform tm_ShakeTarget;

    public GameObject go_HammerGunLoad;
    public UISprite img_HammerGunLoadAmount;
    /// <summary>
    /// Fill per hammer energy unit, computed once when the component is created. If
    /// Info.HammerGunLoadAmount were 4, each unit would add 0.2.
    /// </summary>
    private float HammerGunLoadAmount = 1.0f / (Info.HammerGunLoadAmount + 1);


    public UISprite img_GunLoadAmount;
    private bool bGunLoad;
    private float GunLoadMul;
    private float GunLoadTime;


    private float LifeTime;
    private ObjectShake sc_ObjectShake = new ObjectShake();
    private float HIdeTime = 1.0f;


	// Use this for initialization
	void Start () 
    {
        if (sc_FollowText == null)
        {
            sc_FollowText = GetComponent<FollowText>();
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        run_GunLoad();


        // Update runs only while the object is active, so LifeTime stays at or below 0 after
        // hiding until a count call adds to it.
        LifeTime -= Time.deltaTime;
        if (LifeTime <= 0)
        {
            gameObject.SetActive(false);
        }

        sc_ObjectShake.run_CameraShake();


	}
    /// <summary>
    /// 카운트 업데이트
    /// </summary>
    void CountUpdate(Transform _tm, float _offsetY, int _currentCount, int _totalCount)
    {
        gameObject.SetActive(true);

        sc_FollowText.SetTarget(_tm, _offsetY+0.25f);
        Label_CurrentCount.text = _currentCount.ToString();
        Label_TotalCount.text = _totalCount.ToString();

        sc_TweenScale.tweenFactor = 0;
        sc_TweenScale.enabled = true;


        // Each call adds 2 s, capped at 2.5: from 0 it becomes 2, and from 1.2 it becomes 2.5.
        LifeTime += 2;
        if (LifeTime > 2.5f)
        {
            LifeTime = 2.5f;
        }

        if (_currentCount <= 0)
        {
            sc_ObjectShake.OnCameraShake_UI(EnumList.CAMERASHAKE.strong, true, tm_ShakeTarget);
        }
    }


    /// <summary>
    /// 해머건 로딩 설정
    /// </summary>
    public void SetHammerGunLoad_Init(bool _state)
    {
        go_HammerGunLoad.SetActive(_state);
    }

    /// <summary>
    /// 해머건 에너지 설정
    /// </summary>
    public void SetHammerGunLoad(int _amount)
    {
        // An amount above the maximum shows an empty gauge rather than an overfull one.
        if (Info.HammerGunLoadAmount < _amount)
        {
            img_HammerGunLoadAmount.fillAmount = 0;
        }
        else
        {
            img_HammerGunLoadAmount.fillAmount = HammerGunLoadAmount * _amount;
        }
    }


    /// <summary>
    /// 총알 카운트
    /// </summary>
    public void BulletCount_Update(Transform _tm, float _offsetY, int _currentCount, int _totalCount)
    {
        bGunLoad = false;
        img_GunLoadAmount.fillAmount = 0;
        CountUpdate(_tm,_offsetY,_currentCount, _totalCount);
    }

    /// <summary>
    /// 총알 갯수 업데이트
    /// </summary>
    public void Bullet_GunLoad(Transform _tm, float _offsetY, int _currentCount , int _totalCount,float _loadTime)
    {
        bGunLoad = true;
        GunLoadMul = 1 / _loadTime;
        GunLoadTime = _loadTime;
        HIdeTime = _loadTime+0.1f;
        CountUpdate(_tm,_offsetY,_currentCount, _totalCount);
        // Raises the lifetime to at least the load time plus 0.1 s. A 3 s reload gives 3.1, which
        // is above CountUpdate's 2.5 cap.
        LifeTime = Mathf.Max(LifeTime, HIdeTime);
    }

    void run_GunLoad()
    {
        if (bGunLoad == false)
        {
            return;
        }

        GunLoadTime -= Time.deltaTime;
        // The bar drains from 1 to 0: with 2 s left of a 4 s load, the fill is 0.5.
        img_GunLoadAmount.fillAmount = GunLoadTime * GunLoadMul;

        if (GunLoadTime <= 0)
        {
            bGunLoad = false;
        }
    }
}
