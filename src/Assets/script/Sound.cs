/*
 * Persistent sound manager reached through the lazily created Instance. It plays effect clips
 * indexed by SOUNDMENU and music clips indexed by BGMLIST, and loads and saves the music and
 * effect switches through csKey as 1 or 0. Effect playback throttles back-to-back repeats of the
 * same sound: per-sound timers advance every frame, and Play drops a repeat of the last sound
 * until its timer reaches GetSoundLifeTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sound : MonoBehaviour {

    public static Sound instance_;
    public AudioClip[] AudioClip;
    public AudioClip[] KeyClip;
    public AudioClip[] BGMClip;
    public AudioClip[] WeaponClip;

    float HitDeley_;
    float DeathDeley_;

    /// <summary>
    /// Each value is the index of its clip in AudioClip. Members without a number continue from the
    /// one before, so Door_Hit_Tree is 16, ZombieSpawn_Window is 28 and run_Pc_Water is 41.
    /// </summary>
    public enum SOUNDMENU//
    {
        Btn_Samll = 0,
        Btn_Middle = 1,
        GachaOpen = 2,
        ItemGet = 3,
        ItemLvUp = 4,
        Upgread = 5,
        GetMoney_0 = 6,
        GetStar_0 = 7,
        MoneyDeath = 8,
        SpeechBubbleOpen = 9,

        Jump = 10,
        Death_Pc =11,
        Death_Zombie_0 = 12,
        Damage_Pc =13,

        Door_Hit_Metal = 15,
        Door_Hit_Tree,
        Door_Hit_Stone,
        Door_Hit_Auto,

        Weapon0_Cast = 20,
        Weapon1_Cast = 21,
        Weapon2_Cast = 22,
        Weapon3_Cast = 23,
        Weapon4_Cast = 24,
        Weapon5_Cast = 25,
        Weapon6_Cast = 26,
        
        ZombieSpawn_Door = 27,
        ZombieSpawn_Window,
        ZombieSpawn_Water,

        HammerAttack = 30,

        UnLock = 37,
        AddBullet = 38,
        Heal = 39,

        run_Pc = 40,
        run_Pc_Water,

        ui_Count = 42,

        None = 100,
    }


    // sound loop 用
    Dictionary<SOUNDMENU, float> dic_SoundTimeList = new Dictionary<SOUNDMENU, float>();
    /// <summary>
    /// Maps 0 to 49 onto SOUNDMENU so Update can walk the timers by integer. Integers with no named
    /// member still become keys; None (100) is not among them.
    /// </summary>
    Dictionary<int, SOUNDMENU> dic_SoundNum = new Dictionary<int, SOUNDMENU>();

    /// <summary>
    /// Minimum seconds before the same sound may play again when it is played back to back; 0 lets
    /// it repeat on every call.
    /// </summary>
    public static float GetSoundLifeTime(SOUNDMENU _sound)
    {
        switch(_sound)
        {
            case SOUNDMENU.Weapon4_Cast : return 0.3f;
            case SOUNDMENU.Death_Zombie_0 : return 0.5f;


            case SOUNDMENU.run_Pc : return 0;
            case SOUNDMENU.run_Pc_Water : return 0.2f;

            case SOUNDMENU.Jump : return 0.3f;
            case SOUNDMENU.Damage_Pc : return 0.2f;
            default : return 0;
        }

    }

    void Awake()
    {
        // Keeps this object across scene loads, so the timers and switches survive.
        DontDestroyOnLoad(gameObject);

        for(int i = 0 ; i < 50 ; i++)
        {
            SOUNDMENU _Sound = (SOUNDMENU)(i);
            dic_SoundNum.Add(i,_Sound);
        }


        
        for(int i = 0 ; i < dic_SoundNum.Count ; i++)
        {
            SOUNDMENU _Sound = dic_SoundNum[i];

            dic_SoundTimeList.Add(_Sound , 0);
        }
    }

    void Update()
    {
        for(int i = 0 ; i < dic_SoundTimeList.Count ; i++)
        {
            
            // Advances by NGUI's RealTime.deltaTime rather than Time.deltaTime.
            dic_SoundTimeList[dic_SoundNum[i]] += RealTime.deltaTime;
        }
    }

    public static Sound Instance
    {
        get
        {
            // Uses an existing Sound in the scene, or else creates one on a new GameObject, whose
            // Awake then builds the dictionaries.
            if(instance_ == null)
            {
                instance_ = FindObjectOfType(typeof(Sound)) as Sound;

                if(instance_ == null)
                {
                    GameObject s = new GameObject("5_Sound");
                    instance_ = s.AddComponent(typeof(Sound)) as Sound;
                }
            }

            return instance_;
        }

    }

    bool bHit = true;
    bool bDeath = true;
    bool bBgm = true;
    bool bEffect = true;

    /// <summary>
    /// Applies the saved switches, where 1 means on and anything else off. It then plays
    /// BGMClip[1], passing 0 as the second argument when music is off and 1 when it is on.
    /// </summary>
    public void SoundState_Update()
    {
        if(csKey.GetInt("PP_SOUNDBGM") == 1)
        {
            SetBgmActive(true);
        }else{
            SetBgmActive(false);
        }

        if(csKey.GetInt("PP_SOUNDEFFECT") == 1)
        {
            SetSoundActive(true);
        }else{
            SetSoundActive(false);
        }

        if(!GetBgmActive())
        {
            NGUITools.PlayBgm(BGMClip[1] , 0f,1f);
        }else{
            NGUITools.PlayBgm(BGMClip[1] , 1f,1f);
        }
    }

    int KeyNumJump = 3;
    int KeyNextNum;

    public void SounKey()
    {
        NGUITools.PlaySound(KeyClip[KeyNextNum] );
    }

    public void SoundKey_Failed()
    {
        KeyNextNum = 0;
    }

    public enum BGMLIST
    {
        Prologue,
        Map,
        GamePlay,
        Bonus,

        None = 100,
    }
    float BgmTime;

    int PlayBgmNum;
    bool bGamePlay;

    public void Bgm(BGMLIST _sound)
    {
        // The track is recorded even while music is off, so SetBgmActive(true) can start it later;
        // the enum value is the BGMClip index.
        BgmSound = _sound;

        if(!GetBgmActive())
            return;

        NGUITools.PlayBgm(BGMClip[(int)_sound] , 1f,1f);
    }
    public void BgmStop()
    {
        NGUITools.PlayBgm(BGMClip[0] , 0f,1f);
    }

    BGMLIST BgmSound = BGMLIST.None;
    SOUNDMENU EffectSound = SOUNDMENU.None;
    float SoundLifeTime;

    public void Play(SOUNDMENU _sound)
    {
        if(_sound == SOUNDMENU.None)
            return;

        if(!bEffect)
            return;

        // The timer is reset only when a repeat gets through, so it measures time since the last
        // allowed repeat, not since the last play. Jump played after a different sound always
        // plays; a second Jump then plays only if its timer has reached 0.3 s, and that resets the
        // timer.
        if(EffectSound == _sound)
        {
            if(dic_SoundTimeList[_sound] >= GetSoundLifeTime(_sound))
            {
                dic_SoundTimeList[_sound] = 0;
            }else{
                return;
            }
        }

        EffectSound = _sound;
        NGUITools.PlaySound(AudioClip[(int)_sound], 1f);
    }

    public void PlayDelay(SOUNDMENU _sound, float _delay)
    {
        if(_sound == SOUNDMENU.None)
            return;

        StartCoroutine(IE_PlaySound(_delay, _sound));
    }

    /// <summary>
    /// Waits with WaitForSeconds in scaled game time. It then checks bEffect and the object's
    /// active state at play time, skips the repeat throttle and leaves EffectSound unchanged.
    /// </summary>
    public IEnumerator IE_PlaySound(float _delay , SOUNDMENU _sound)
    {
        yield return new WaitForSeconds(_delay);

        if(gameObject.activeSelf && bEffect)
            NGUITools.PlaySound(AudioClip[(int)_sound]);

    }

    public bool GetSoundActive()
    {
        return bEffect;
    }

    /// <summary>
    /// Changes only the runtime switch; SaveSoundActive stores the value for SoundState_Update to
    /// read.
    /// </summary>
    public void SetSoundActive(bool _state)
    {
        bEffect = _state;
    }
    public void SaveSoundActive(bool _state)
    {
        int Num = 0;
        if(_state)
        {
            Num = 1;
        }
        csKey.SetInt("PP_SOUNDEFFECT" , Num);
    }

    public bool GetBgmActive()
    {
        return bBgm;
    }

    /// <summary>
    /// Replays the chosen track at 1 or 0; while BgmSound is still None, no track has been chosen
    /// through Bgm, so there is no clip to index.
    /// </summary>
    public void SetBgmActive(bool _state)
    {
        bBgm = _state;

        if(BgmSound == BGMLIST.None)
            return;

        if(_state)
        {
            NGUITools.PlayBgm(BGMClip[(int)BgmSound] , 1f,1f);
        }else{
            NGUITools.PlayBgm(BGMClip[(int)BgmSound] , 0f,1f);
        }
    }

    public void SaveBgmActive(bool _state)
    {
        int Num = 0;
        if(_state)
        {
            Num = 1;
        }
        csKey.SetInt("PP_SOUNDBGM" , Num);
    }

    public enum TYPE
    {
        Weapon,
        Etc,
    }
}
