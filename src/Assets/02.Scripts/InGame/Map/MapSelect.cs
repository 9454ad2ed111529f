using UnityEngine;

public class MapSelect : MonoBehaviour 
{
    EnumList.MAPSELECTSTATE State;
    public Animation Ani;
    float t_;

    void Update()
    {
        if(State == EnumList.MAPSELECTSTATE.Idle )
        {
            return;
        }

        t_ += Time.deltaTime;

        switch( State )
        {
            case EnumList.MAPSELECTSTATE.Start:
                if( t_ > 0.7f )
                {
                    State = EnumList.MAPSELECTSTATE.Idle;
                    Ani.Play( "Idle" );
                }
                break;
            case EnumList.MAPSELECTSTATE.End:
                if( t_ > 0.5f )
                {
                    this.gameObject.SetActive( false );
                }
                break;
        }
    }

    void OnEnable()
    {
        t_ = 0;
        State = EnumList.MAPSELECTSTATE.Start;
        Ani.Play("Start");
    }

    public void Hide()
    {
        t_ = 0;
        State = EnumList.MAPSELECTSTATE.End;
        Ani.Play("End");
    }
}
