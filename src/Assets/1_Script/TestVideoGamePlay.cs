/*
 * Drives the on-screen controls from the keyboard or a gamepad by polling keys in Update. Held A
 * or D calls Manager.Instance.btn_Move and sets MoveBtnPos, which run_MoveBtn eases the
 * move-button graphic toward. Z and X switch Time.timeScale between 0.1 and 1. Paired keys press
 * and release the hammer, jump, gun and item buttons.
 */
using UnityEngine;

public class TestVideoGamePlay : MonoBehaviour
{
	public Ctl_Button sc_btn_Gun0;
	public Ctl_Button sc_btn_Gun1;
	public Ctl_Button sc_btn_Jump;
	public Ctl_Button sc_btn_Hammer;
	public Ctl_Button sc_btn_Item;

	public Transform tm_btn_Move;
	public UIJoystick sc_btn_Move;

	private float	MoveBtnTime;
	/// <summary>
	/// Target local x for the move-button graphic: negative while A is held, positive while D is
	/// held, 0 after release.
	/// </summary>
	private float	MoveBtnPos;

	/// <summary>
	/// Number of btn_Move calls per frame while a direction key is held, so 2 moves twice as many
	/// steps each frame.
	/// </summary>
	public int MoveSpeed=1;
	// Use this for initialization
	void Start () 
	{
	
	}

	private void run_MoveBtn()
	{
		Vector3 vLocalPos=Vector3.zero;
		// Closes 10% of the remaining gap per frame: from 0 toward -100 it goes -10, -19, -27.1. y
		// and z are reset to 0 on every call.
		vLocalPos.x = Mathf.Lerp(tm_btn_Move.localPosition.x,MoveBtnPos,0.1f);
		tm_btn_Move.localPosition = vLocalPos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		run_MoveBtn();

	            if( Input.GetKeyDown(KeyCode.Z) )
                {
                   Time.timeScale = 0.1f;
                } 
                if( Input.GetKeyDown(KeyCode.X) )
                {
                   Time.timeScale = 1.0f;
                } 
                 if(Input.GetKey(KeyCode.JoystickButton0))
                 {
                     Debug.Log("JoystickButton0");
                   
                 }
                if(Input.GetKey(KeyCode.JoystickButton1))
                 {
                     Debug.Log("JoystickButton1");
                 }

                if(Input.GetKey(KeyCode.A))
                {
					// A new random target is picked each frame the key is held, so the graphic
					// jitters at roughly 80 to 110 units left.
					MoveBtnPos = Random.Range(-80,-110);
                          for(int i=0;i<MoveSpeed;i++)
                          {
							Manager.Instance.btn_Move(EnumList.DIR.Left);
						  }
					
                } 
                if(Input.GetKeyUp(KeyCode.A) )
                {
					// Release recentres the graphic and calls Stop on the joystick component.
					MoveBtnPos = 0;
                          sc_btn_Move.Stop();
                } 

                    if(Input.GetKey(KeyCode.D) )
                {
					MoveBtnPos = Random.Range(80,110);
                           for(int i=0;i<MoveSpeed;i++)
                          {
					Manager.Instance.btn_Move(EnumList.DIR.Right);
					}
                } 

                    if(Input.GetKeyUp(KeyCode.D) )
                {
					MoveBtnPos = 0;
                          sc_btn_Move.Stop();
                } 

       // Each key-down and key-up pair maps to OnPress(true) and OnPress(false), and either key of
       // a pair works.
       if(Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.E) )
                {
								sc_btn_Hammer.OnPress(true);
						 } 

                     if(Input.GetKeyUp(KeyCode.I) || Input.GetKeyUp(KeyCode.E))
                {
								sc_btn_Hammer.OnPress(false);
						 } 

				   
		if(Input.GetKeyDown(KeyCode.O) || Input.GetKeyDown(KeyCode.W) )
                {
								sc_btn_Jump.OnPress(true);
						 } 
		 if(Input.GetKeyUp(KeyCode.O) || Input.GetKeyUp(KeyCode.W))
                {
								sc_btn_Jump.OnPress(false);
						 } 

		if(Input.GetKeyDown(KeyCode.K) || Input.GetKeyDown(KeyCode.S) )
                {
								sc_btn_Gun0.OnPress(true);
						 } 
		 if(Input.GetKeyUp(KeyCode.K) || Input.GetKeyUp(KeyCode.S) )
                {
								sc_btn_Gun0.OnPress(false);
						 } 

		if(Input.GetKeyDown(KeyCode.L) || Input.GetKeyDown(KeyCode.R))
                {
								sc_btn_Gun1.OnPress(true);
						 } 
		 if(Input.GetKeyUp(KeyCode.L)|| Input.GetKeyUp(KeyCode.R) )
                {
								sc_btn_Gun1.OnPress(false);
						 } 
		if(Input.GetKeyDown(KeyCode.J) )
                {
								sc_btn_Item.OnPress(true);
						 } 
		 if(Input.GetKeyUp(KeyCode.J) )
                {
								sc_btn_Item.OnPress(false);
						 } 
	}
}
