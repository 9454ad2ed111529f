/*
 * Wraps an Animator so clips are played by clip name rather than by state. Init lazily loads a
 * shared controller and picks random run and idle variants. It also builds an override controller
 * that maps AnimationList clip i to state "ani_i" and AnimationLayerList clip i to "ani_(30+i)".
 * The Play methods crossfade to those states. For non-looping base clips, they schedule a
 * follow-up clip through one coroutine after the clip's length. Every new play cancels that
 * pending follow-up first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UnitAnimation : MonoBehaviour {

    public Animator sc_Ani;
    public bool FootSound;
    public List<AnimationClip> AnimationList = new List<AnimationClip>();
    public List<AnimationClip> AnimationLayerList = new List<AnimationClip>();
    /// <summary>
    /// Clip name to state number; duplicate clip names make Dictionary.Add throw during
    /// initialisation.
    /// </summary>
    Dictionary<string, int> AnimationNum = new Dictionary<string, int>();
    Dictionary<string, int> AnimationLayerNum = new Dictionary<string, int>();
    public List<bool> AnimationLoop = new List<bool>();
    public List<bool> AnimationLayerLoop = new List<bool>();
    int PlayNum = -1;
    public int Ani_IdleCount = 1;
    public int Ani_RunCount = 1;
    public int Ani_DamageCount = 1;
    protected string RunType = "run0";
    protected string IdleType = "idle0";


    IEnumerator co_DelayPlay;
    bool bInit = false;
    int OldPlayNum;
    /// <summary>
    /// Ani_RunCount and Ani_IdleCount must be 1 to 3 to index the three names; Random.Range
    /// excludes its upper bound, so a count of 1 always picks variant 0.
    /// </summary>
    public void Init()
    {
        if (bInit)
        {
            return;
        }

        sc_Ani.runtimeAnimatorController = Resources.Load("AniCtl/Chr") as RuntimeAnimatorController;

        string[] RunName = { "run0", "run1", "run2" };
        int num = Random.Range(0, Ani_RunCount);
        RunType = RunName[num];

        string[] IdleName = { "idle0", "idle1", "idle2" };
        num = Random.Range(0, Ani_IdleCount);
        IdleType = IdleName[num];

        bInit = true;
        AnimationList_Init();
    }

    void Update()
    {
    }

    /// <summary>
    /// Assigning by override name replaces the clip behind each "ani_n" state, and the new
    /// controller is swapped in at the end.
    /// </summary>
    void AnimationList_Init()
    {
        AnimationNum.Clear();

        RuntimeAnimatorController ac = sc_Ani.runtimeAnimatorController;
        AnimatorOverrideController sc_ACtl = new AnimatorOverrideController();
        sc_ACtl.runtimeAnimatorController = ac;
        for (int i = 0; i < AnimationList.Count; i++)
        {
            sc_ACtl["ani_" + i] = AnimationList[i];
            AnimationNum.Add(AnimationList[i].name, i);
        }
        for (int i = 0; i < AnimationLayerList.Count; i++)
        {
            // Layer clips start at 30, so the second layer clip becomes "ani_31".
            int num = 30 + i;
            sc_ACtl["ani_" + num] = AnimationLayerList[i];
            AnimationLayerNum.Add(AnimationLayerList[i].name, num);
        }
        sc_ACtl.name = "AnimationList";
        sc_Ani.runtimeAnimatorController = sc_ACtl;
    }

    /// <summary>
    /// Cancels the pending follow-up so an older scheduled clip cannot replace the one about to
    /// play.
    /// </summary>
    void StopCoroutine()
    {
        if (co_DelayPlay != null)
            StopCoroutine(co_DelayPlay);
    }

    public void SetLayerWeight(float _weight)
    {
        sc_Ani.SetLayerWeight(1, _weight);
    }

    public void Play(string _name, int _layer, float _CrossFade = 0.1f)
    {
        Play(_name, IdleType, _layer ,_CrossFade);
    }

    /// <summary>
    /// Defaults are the enum's name as clip and the chosen idle variant as follow-up; the cases
    /// below override either one.
    /// </summary>
    public void Play(EnumList.ANIMATIONLIST _ani, int _layer = 0, float _CrossFade = 0.1f)
    {
        string ani_name = _ani.ToString();
        string ani_nextName = IdleType;
        switch (_ani)
        {
            case EnumList.ANIMATIONLIST.idle:
                ani_name = IdleType;
                break;
            case EnumList.ANIMATIONLIST.hammer03:
                break;
            case EnumList.ANIMATIONLIST.hammer01:
            case EnumList.ANIMATIONLIST.hammer02:
            case EnumList.ANIMATIONLIST.idle_hammer01:
                ani_nextName = "hammer01_idle";
                break;
            case EnumList.ANIMATIONLIST.climb_start01:
            case EnumList.ANIMATIONLIST.climb_up01:
                ani_nextName = "climb_ing01";
                break;
            case EnumList.ANIMATIONLIST.death01:
                // "0" is the marker that suppresses any follow-up, so the death pose is held.
                ani_nextName = "0";
                break;
            case EnumList.ANIMATIONLIST.damage:
                // With Ani_DamageCount 2 this picks "damage0" or "damage1".
                ani_name = "damage" + Random.Range(0, Ani_DamageCount);
                break;
            case EnumList.ANIMATIONLIST.runLoop:
                ani_name = "run0";
                ani_nextName = "run0";
                break;
            case EnumList.ANIMATIONLIST.finish01_start:
                ani_name = "finish01_start";
                ani_nextName = "finish01_ing";
                break;
        }

        Play(ani_name, ani_nextName, _layer, _CrossFade);
    }

    /// <summary>
    /// Starts the chosen run variant at a random point up to 75% through, without crossfade, so
    /// several units do not step in sync; an unknown RunType throws.
    /// </summary>
    public void PlayRun()
    {
        Init();
        StopCoroutine();

        int StackNum = AnimationNum[RunType];
        PlayNum = StackNum;
        sc_Ani.Play("ani_" + StackNum, 0, Random.Range(0f, 0.75f));
    }

    //이걸 쓸 이유는 없지만 DeadMotion 시
    //Idle 이 되면 이상해 보이기때문에 혹시 씀
    public void Play(string _name, string _nextAni, int _layer, float _CrossFade)
    {
        Init();
        StopCoroutine();
        // An unknown name logs an error and plays nothing; layer 1 looks in the layer map, every
        // other layer in the base map.
        if (!(_layer == 1 ? AnimationLayerNum : AnimationNum).ContainsKey(_name))
        {
            Debug.LogError("Ani Null : " + _name);
            return;
        }
        int StackNum = 0;

        if(_layer == 0)
        {
            StackNum = AnimationNum[_name];
            PlayNum = StackNum;
        }

        else if(_layer == 1)
            StackNum = AnimationLayerNum[_name];

        sc_Ani.CrossFade("ani_" + StackNum, _CrossFade, _layer, 0f);

        // The follow-up check indexes the base lists by StackNum, so AnimationLoop needs an entry
        // for each AnimationList clip; layer numbers start at 30.
        if (AnimationList.Count > StackNum)
            if (!AnimationLoop[StackNum] 
                && _nextAni != "0")		//loop 가 아닐때만
            {
                DelayPlay(_nextAni, AnimationList[StackNum].length);			//Ani 시간에 맞춰 IDLE 로 변환
            }
    }


    /// <summary>
    /// Instant switch on the base layer with no follow-up and no PlayNum update.
    /// </summary>
    public void Play(string _name)
    {
        Init();
        StopCoroutine();
        if (!AnimationNum.ContainsKey(_name))
        {
            Debug.LogError("Ani Null : " + _name);
            return;
        }
        int StackNum = AnimationNum[_name];
        sc_Ani.CrossFade("ani_" + StackNum, 0f, 0, 0f);
    }


    /// <summary>
    /// Plays on layer 1 without a presence check, so an unknown name throws.
    /// </summary>
    public void PlayAttack(string _name)
    {
        Init();
        StopCoroutine();
        int StackNum = AnimationLayerNum[_name];
        sc_Ani.CrossFade("ani_" + StackNum, 0f, 1, 0f);
    }

    /// <summary>
    /// Skipped on an inactive object, where Unity cannot start a coroutine.
    /// </summary>
    public void DelayPlay(string _name, float _time, float _CrossFade = 0.1f)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        StopCoroutine();
        co_DelayPlay = IE_Play(_name, _time);
        StartCoroutine(co_DelayPlay);
    }

    IEnumerator IE_Play(string _name, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Rechecked because the object may have been disabled during the wait, which is counted in
        // scaled time.
        if (gameObject.activeSelf)
        {
            if (!AnimationNum.ContainsKey(_name))
            {
                Debug.LogError("Ani Null : " + _name);
                yield break;
            }
            int StackNum = AnimationNum[_name];

            sc_Ani.Play("ani_" + StackNum, 0, 0f);
        }
    }

    /// <summary>
    /// Unlike Play(string), this leaves any pending follow-up running, so a scheduled clip can
    /// still override it.
    /// </summary>
    public void CutscenePlay(string _name)
    {
        Init();


        if (!AnimationNum.ContainsKey(_name))
        {
            Debug.LogError("Ani Null : " + _name);
            return;
        }
        int StackNum = AnimationNum[_name];
        sc_Ani.CrossFade("ani_" + StackNum, 0f, 0, 0f);
    }

    /// <summary>
    /// Cancels the pending follow-up before the Animator call.
    /// </summary>
    public void Stop()
    {
        StopCoroutine();
        sc_Ani.StopPlayback();
    }


    //------------------------------------------

    void OnEnable()
    {
    }

}
