/*
 * Runs the pause overlay. Opening it turns on a blur, swaps the in-game root for the menu root,
 * and redraws the music and sound toggles from Sound's current state. The exits undo the blur and
 * root swap and set timeScale back to 1. Exit_Game also deactivates the overlay and goes back to
 * the menu, and Play deactivates it and turns the effect camera back on.
 */
using UnityEngine;

public class InGamePause : MonoBehaviour 
{
    public UnityStandardAssets.ImageEffects.BlurOptimized sc_Blur;
    /// <summary>
    /// Only indices 0 and 1 are used, and UiRoot_Change always shows exactly one of them.
    /// </summary>
    public GameObject[] go_UiRoot; //0 : Bullet, 1 : Menu.
    public UISprite[] img_SoundLine;
    public UIButton[] img_btn_Sound;

    public GameObject go_btn_Sound;
    public GameObject go_btn_Bgm;

    public Transform tm_Scale_Sound;
    public Transform tm_Scale_Bgm;

    private enum TYPE
    {
        Game, Menu
    }

    private void UiRoot_Change( bool _state )
    {
        go_UiRoot[0].SetActive(!_state);
        go_UiRoot[1].SetActive(_state);
    }

    public void btn_Open_Game()
    {
        Manager.Instance.sc_Ui_InGameInfo.Hide_Fade_OutandIn();

        // Only the in-game entry freezes time. The menu entry leaves timeScale as it is.
        Time.timeScale = 0;
        Open();

    }

    public void btn_Open_Menu()
    {
        Open();
    }

    private void Open()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);

        sc_Blur.enabled = true;
        UiRoot_Change( true );

        bool _state = Sound.Instance.GetBgmActive();
        ui_BgmColor_Update(_state);
        _state = Sound.Instance.GetSoundActive();
        ui_SoundColor_Update(_state);
    }

    public void btn_Exit_Game()
    {        
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);

        sc_Blur.enabled = false;
        UiRoot_Change( false );

        // Time is restored before leaving, so the menu does not start with timeScale still at 0.
        Time.timeScale = 1;
        this.gameObject.SetActive(false);

        Manager.Instance.btn_GoMenu();
        Manager.Instance.SetObtainStar( false );
    }

    public void btn_Exit_Menu()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);

        sc_Blur.enabled = false;
        UiRoot_Change( false );

        // This exit keeps the overlay object active and only hides the menu root.
        Time.timeScale = 1;
    }


    public void btn_Play()
    {
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);

        sc_Blur.enabled = false;
        UiRoot_Change( false );
        Time.timeScale = 1;

        this.gameObject.SetActive( false );

        Manager.Instance.SetEffectCameraActive(true);
    }

    public void btn_Bgm()
    {
        // The new state is drawn, applied and saved before the click sound plays, so the sound
        // follows the updated settings.
        bool _bgmAct = !Sound.Instance.GetBgmActive();
        ui_BgmColor_Update( _bgmAct );

        Sound.Instance.SetBgmActive(_bgmAct);
        Sound.Instance.SaveBgmActive(_bgmAct);
        // Turning the button off and on in the same frame runs its OnDisable and OnEnable handlers
        // again.
        go_btn_Bgm.SetActive(false);
        go_btn_Bgm.SetActive(true);
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
    }

    public void btn_Sound()
    {
        bool _btn_sound_act = !Sound.Instance.GetSoundActive();
        ui_SoundColor_Update( _btn_sound_act );

        Sound.Instance.SetSoundActive( _btn_sound_act );
        Sound.Instance.SaveSoundActive( _btn_sound_act );
        go_btn_Sound.SetActive( false );
        go_btn_Sound.SetActive( true );
        Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
    }

    /// <summary>
    /// Index 0 of the line and button arrays belongs to music, and index 1 to sound. When a channel
    /// is off, it is drawn gray at 0.8 scale.
    /// </summary>
    void ui_BgmColor_Update( bool _state )
    {
        if( _state == true )
        {
            img_SoundLine[ 0 ].color = Color.white;
            img_btn_Sound[ 0 ].defaultColor = Color.white;
            tm_Scale_Bgm.localScale = Vector3.one;
        }
        else
        {
            img_SoundLine[ 0 ].color = Color.gray;
            img_btn_Sound[ 0 ].defaultColor = Color.gray;
            tm_Scale_Bgm.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    void ui_SoundColor_Update( bool _state )
    {
        if( _state == true )
        {
            img_SoundLine[ 1 ].color = Color.white;
            img_btn_Sound[ 1 ].defaultColor = Color.white;
            tm_Scale_Sound.localScale = Vector3.one;
        }
        else
        {
            img_SoundLine[ 1 ].color = Color.gray;
            img_btn_Sound[ 1 ].defaultColor = Color.gray;
            tm_Scale_Sound.localScale = new Vector3( 0.8f, 0.8f, 0.8f );
        }
    }
}
