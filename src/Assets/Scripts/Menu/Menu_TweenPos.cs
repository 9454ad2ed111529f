/*
 * Slides an object between StartPos and EndPos by moving a 0–1 progress value up or down each
 * frame, driven by OnTween. Every enable snaps the object back to StartPos. Once three seconds
 * pass with no OnTween call, the timer sends the object back toward StartPos.
 */
using UnityEngine;

public class Menu_TweenPos : MonoBehaviour {

    public Vector3 StartPos;
    public Vector3 EndPos;

    public float TweenTime;
    private float EndTime;

    private Transform Tm;

    public enum TWEENDIR
    {
        Start,
        End,
    }

    private TWEENDIR Dir = TWEENDIR.End;
    public float Speed = 1.0f;
    private bool bTween = false;

    private void OnEnable()
    {
        if (this.Tm == null)
        {
            this.Tm = this.transform;
        }
        this.Tm.localPosition = StartPos;
    }

    private void Update()
    {
        run_End();
        run_Tween();
    }

    private void run_End()
    {
        // Any OnTween call resets this timer, so repeated calls keep the object from returning.
        // Three seconds after the last call, it heads back to Start.
        this.EndTime += Time.deltaTime;
        if (this.EndTime > 3.0f)
        {
            this.OnTween(Menu_TweenPos.TWEENDIR.Start);
            this.EndTime = 0.0f;
        }
    }

    public void OnTween(TWEENDIR _dir)
    {
        this.EndTime = 0.0f;
        this.Dir = _dir;
        this.bTween = true;
    }

    public void run_Tween()
    {
        if (!this.bTween) { return; }

        if (this.Tm == null)
        {
            this.Tm = this.transform;
        }

        if (this.Dir == TWEENDIR.End)
        {
            // TweenTime is not reset between tweens, so a reverse starts from wherever the last
            // one stopped. With Speed 1, a full pass takes one second.
            this.TweenTime += Time.deltaTime * this.Speed;
        }
        else
        {
            this.TweenTime -= Time.deltaTime * this.Speed;
        }

        this.Tm.localPosition = Vector3.Lerp(this.StartPos, this.EndPos, this.TweenTime);

        // Each direction stops only at its own end, 1 for End and 0 for Start.
        if (this.Dir == TWEENDIR.End)
        {
            if (this.TweenTime >= 1.0f)
            {
                this.bTween = false;
            }
        }
        else
        {
            if (this.TweenTime <= 0.0f)
            {
                this.bTween = false;
            }
        }

    }
}
