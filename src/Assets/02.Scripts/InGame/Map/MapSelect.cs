/*
 * Plays an enter or leave animation on a map-select panel. OnEnable starts at Start, and after 0.7
 * seconds Update switches to Idle and its loop clip. Hide plays End and deactivates the object
 * after 0.5 seconds.
 */
using UnityEngine;

public class MapSelect : MonoBehaviour 
{
    EnumList.MAPSELECTSTATE State;
    public Animation Ani;
    float StateTime;

    void Update()
    {
        // In Idle the timer stops.
        if(State == EnumList.MAPSELECTSTATE.Idle )
        {
            return;
        }

        StateTime += Time.deltaTime;

        switch( State )
        {
            case EnumList.MAPSELECTSTATE.Start:
                if( StateTime > 0.7f )
                {
                    State = EnumList.MAPSELECTSTATE.Idle;
                    Ani.Play( "Idle" );
                }
                break;
            case EnumList.MAPSELECTSTATE.End:
                // Deactivation fires OnEnable again the next time the panel is shown, which
                // restarts the cycle.
                if( StateTime > 0.5f )
                {
                    this.gameObject.SetActive( false );
                }
                break;
        }
    }

    void OnEnable()
    {
        StateTime = 0;
        State = EnumList.MAPSELECTSTATE.Start;
        Ani.Play("Start");
    }

    public void Hide()
    {
        StateTime = 0;
        State = EnumList.MAPSELECTSTATE.End;
        Ani.Play("End");
    }
}
