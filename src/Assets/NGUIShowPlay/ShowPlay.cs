/*
 * Plays a timed show described by an Info_ShowInfo on this object. OnShowPlay hands in the data
 * and rewinds it. Each Update then advances PlayTime and walks the animation, pooled-spawn,
 * event-key and sound entries. An entry moves from Stand to Start once PlayTime reaches its
 * StartTime, then to End once it reaches its EndTime, and that progress is written into the
 * entries of the Info_ShowInfo itself. When PlayTime passes Length, the show either restarts from
 * zero, hiding what is still spawned, or stops through ShowStop.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowPlay : MonoBehaviour
{
    public enum ANITYPE
    {
        Legacy,
        Humanoid,
    }
    /// <summary>
    /// Chooses whether AnimationPlay and AnimationStop drive Ani_Legacy or Ani_Humanoid; only the
    /// chosen component needs to be assigned.
    /// </summary>
    public ANITYPE AnimationType;
    public Animation Ani_Legacy;
    public UnitAnimation Ani_Humanoid;
    Info_ShowInfo ShowData;
    /// <summary>
    /// Holds the object last spawned for each SpawnObjetPoolList index, so that entry can
    /// deactivate it at its EndTime or when the show loops or stops. The indexer overwrites an
    /// earlier object stored for the same index.
    /// </summary>
    Dictionary<int, GameObject> SpawnObjectPoolList = new Dictionary<int, GameObject>();

    float Length;
    float PlayTime;
    /// <summary>
    /// Index of the animation entry that started most recently, or -1 after a reset; only that
    /// entry's end may stop the animation.
    /// </summary>
    int PlayNum = -1;
    bool bShowPlay;
    bool bAnimation;
    bool bSpawnObject;
    bool bShowUi;
    bool bEventKey;
    bool bSound;
    int SpawnObjectPoolCount;
    int ShowUiNum, ShowUiCount;
    int EventKeyCount;
    int SoundCount;
    int AnimationPlayListCount;

    void Update()
    {
        if(!bShowPlay)
            return;

        if(ShowData == null)
            return;

        PlayTime += Time.deltaTime;

        // When the show loops, objects still in Start are hidden before PlayReset turns their
        // states back to Stand, because after that they could no longer be found. The passes below
        // then run in the same frame at PlayTime 0, so entries with StartTime 0 fire at once.
        if(PlayTime > Length)
        {
            if(ShowData.Loop)
            {
                HideSpawnObjectPool();
                PlayReset();
            }else{
                ShowStop();
                return;
            }
        }

        // Each pass moves an entry at most one state per frame, so an entry whose start and end
        // both fall within one frame starts now and ends on the next frame.
        run_AnimationPlay_Update();
        run_SpawnObjectPool_Update();
        run_EventKey_Update();
        run_Sound_Update();
    }

    /// <summary>
    /// Hides still-active spawns, and stops the animation whenever the show has any animation
    /// entries. ShowData is cleared last because HideSpawnObjectPool reads it; clearing it also
    /// lets OnShowPlay accept the same data again.
    /// </summary>
    public void ShowStop()
    {
        if(!bShowPlay)
            return;

        HideSpawnObjectPool();
        if(bAnimation)
            AnimationStop();
        ShowData = null;
        bShowPlay = false;
    }

    /// <summary>
    /// Handing in the instance that is already playing is ignored rather than restarting it. Length
    /// is cached here, so a later change to the data's Length is not seen until the next start.
    /// </summary>
    public void OnShowPlay(Info_ShowInfo _showData)
    {
        if(ShowData == _showData)
            return;

        bShowPlay = true;
        ShowData = _showData;
        Length = ShowData.Length;

        PlayReset();
    }

    /// <summary>
    /// Rewinds to time zero. It caches each list's count, which the update passes loop over, and
    /// sets every entry back to Stand so it can fire again.
    /// </summary>
    void PlayReset()
    {
        PlayTime = 0f;
        PlayNum = -1;

        // animation
        AnimationPlayListCount = ShowData.AnimationList.Count;
        bAnimation = AnimationPlayListCount > 0;

        // animation reset
        for(int i = 0 ; i < AnimationPlayListCount ; i++)
        {
            ShowData.AnimationList[i].State = SHOWPLAY_STATE.Stand;
        }
        // animation reset

        // spanw obectpool
        SpawnObjectPoolCount = ShowData.SpawnObjetPoolList.Count;
        bSpawnObject = SpawnObjectPoolCount > 0;

        for(int i = 0 ; i < SpawnObjectPoolCount ; i++)
        {
            ShowData.SpawnObjetPoolList[i].State = SHOWPLAY_STATE.Stand;
        }
        // spanw obectpool

        // show ui
        ShowUiCount = ShowData.ShowUiList.Count;
        bShowUi = ShowUiCount > 0;

        for(int i = 0 ; i < ShowUiCount ; i++)
        {
            ShowData.ShowUiList[i].State = SHOWPLAY_STATE.Stand;
        }
        // show ui

        // eventkey
        EventKeyCount = ShowData.EventKey.Count;
        bEventKey = EventKeyCount > 0;

        for(int i = 0 ; i < EventKeyCount ; i++)
        {
            ShowData.EventKey[i].State = SHOWPLAY_STATE.Stand;
        }
        // eventkey
        // sound
        SoundCount = ShowData.Sound.Count;
        bSound = SoundCount > 0;

        for(int i = 0 ; i < SoundCount ; i++)
        {
            ShowData.Sound[i].State = SHOWPLAY_STATE.Stand;
        }
        // sound

    }

    void run_SpawnObjectPool_Update()
    {

        for(int i = 0 ; i < SpawnObjectPoolCount ; i++)
        {
            if(ShowData.SpawnObjetPoolList[i].State == SHOWPLAY_STATE.Stand)
            {
                if(ShowData.SpawnObjetPoolList[i].StartTime <= PlayTime)
                {
                    ShowData.SpawnObjetPoolList[i].State = SHOWPLAY_STATE.Start;
                    // The entry's SpawnPos is an offset added to this object's world position,
                    // without its rotation; offset (0,1,0) on an object at (5,0,2) spawns at
                    // (5,1,2).
                    Vector3 SpawnPos = ShowData.SpawnObjetPoolList[i].SpawnPos + transform.position;
                    OnSpawnObjectPool(ShowData.SpawnObjetPoolList[i].SpawnName, SpawnPos, i);
                }
            }else if(ShowData.SpawnObjetPoolList[i].State == SHOWPLAY_STATE.Start)
            {
                if(ShowData.SpawnObjetPoolList[i].EndTime <= PlayTime)
                {
                    ShowData.SpawnObjetPoolList[i].State = SHOWPLAY_STATE.End;
                    OnHideSpawnObjectPool(i);
                }
            }
        }
    }

    void OnSpawnObjectPool(string _spawnName, Vector3 _pos, int _idNum)
    {
        GameObject SpawnObject = PoolManager.Instance.Show_ObjectPool_Go(_spawnName, _pos);
        SpawnObjectPoolList[_idNum] = SpawnObject;
    }

    /// <summary>
    /// Deactivates the pooled object instead of destroying it.
    /// </summary>
    void OnHideSpawnObjectPool(int _idNum)
    {
        SpawnObjectPoolList[_idNum].SetActive(false);
    }

    // the spawned objects still out (a show that loops or stops before their end)
    void HideSpawnObjectPool()
    {
        for(int i = 0 ; i < SpawnObjectPoolCount ; i++)
        {
            if(ShowData.SpawnObjetPoolList[i].State == SHOWPLAY_STATE.Start)
                OnHideSpawnObjectPool(i);
        }
    }

    void run_ShowUi_Update()
    {
        for(int i = 0 ; i < ShowUiCount ; i++)
        {
            if(ShowData.ShowUiList[i].State == SHOWPLAY_STATE.Stand)
            {
                if(ShowData.ShowUiList[i].StartTime <= PlayTime)
                {
                    ShowData.ShowUiList[i].State = SHOWPLAY_STATE.Start;
                }
            }else if(ShowData.ShowUiList[i].State == SHOWPLAY_STATE.Start)
            {
                if(ShowData.ShowUiList[i].EndTime <= PlayTime)
                {
                    ShowData.ShowUiList[i].State = SHOWPLAY_STATE.End;
                }
            }
        }
    }

    void OnShowUi(string _name, Vector3 _pos)
    {
    }

    void run_EventKey_Update()
    {
        for(int i = 0 ; i < EventKeyCount ; i++)
        {
            if(ShowData.EventKey[i].State == SHOWPLAY_STATE.Stand)
            {
                if(ShowData.EventKey[i].StartTime <= PlayTime)
                {
                    ShowData.EventKey[i].State = SHOWPLAY_STATE.Start;
                    OnEventKey(ShowData.EventKey[i].EventKey);
                }
            }else if(ShowData.EventKey[i].State == SHOWPLAY_STATE.Start)
            {
                if(ShowData.EventKey[i].EndTime <= PlayTime)
                {
                    ShowData.EventKey[i].State = SHOWPLAY_STATE.End;
                }
            }
        }
    }

    /// <summary>
    /// Only TRIGGERITEMKEY.Key has an effect, adding one key through Manager; every other key is
    /// ignored.
    /// </summary>
    void OnEventKey(EnumList.TRIGGERITEMKEY _key)
    {
        switch(_key)
        {
            case EnumList.TRIGGERITEMKEY.Key : Manager.Instance.AddItemKey(EnumList.TRIGGERITEMKEY.Key,1); break;
            default :
            break;
        }
    }

    void run_Sound_Update()
    {
        for(int i = 0 ; i < SoundCount ; i++)
        {
            if(ShowData.Sound[i].State == SHOWPLAY_STATE.Stand)
            {
                if(ShowData.Sound[i].StartTime <= PlayTime)
                {
                    ShowData.Sound[i].State = SHOWPLAY_STATE.Start;
                    OnSound(ShowData.Sound[i].SoundFx);
                }
            }else if(ShowData.Sound[i].State == SHOWPLAY_STATE.Start)
            {
                if(ShowData.Sound[i].EndTime <= PlayTime)
                {
                    ShowData.Sound[i].State = SHOWPLAY_STATE.End;
                }
            }
        }
    }

    void OnSound(Sound.SOUNDMENU _sound)
    {
        Sound.Instance.Play(_sound);
    }

    void run_AnimationPlay_Update()
    {
        for(int i = 0 ; i < AnimationPlayListCount ; i++)
        {
            if(ShowData.AnimationList[i].State == SHOWPLAY_STATE.Stand)
            {
                if(ShowData.AnimationList[i].StartTime <= PlayTime)
                {
                    PlayNum = i;
                    ShowData.AnimationList[i].State = SHOWPLAY_STATE.Start;
                    AnimationPlay(ShowData.AnimationList[i].Ani_Name);
                }
            }else if(ShowData.AnimationList[i].State == SHOWPLAY_STATE.Start)
            {
                if(ShowData.AnimationList[i].EndTime <= PlayTime)
                {
                    ShowData.AnimationList[i].State = SHOWPLAY_STATE.End;
                    // An ending entry stops the animation only if no later entry has started
                    // since. For example, clip 0 runs 0–2 s and clip 1 runs 1–3 s: at 1 s PlayNum
                    // becomes 1, at 2 s clip 0 ends without stopping anything, and at 3 s clip 1
                    // ends and the animation stops.
                    if(PlayNum == i)
                    {
                        AnimationStop();
                    }
                }
            }
        }
    }

    void AnimationPlay(string _name)
    {
        switch(AnimationType)
        {
            case ANITYPE.Legacy : Ani_Legacy.Play(_name); break;
            case ANITYPE.Humanoid : Ani_Humanoid.Play(_name); break;
        }
    }

    void AnimationStop()
    {
        switch(AnimationType)
        {
            case ANITYPE.Legacy : Ani_Legacy.Stop(); break;
            case ANITYPE.Humanoid : Ani_Humanoid.Stop(); break;
        }
    }
}
