/*
 * Shows a radial fill that grows from empty to full over a given time, then hides itself.
 */
using UnityEngine;

public class Icon_GunLoad : MonoBehaviour
{
	public UISprite img_Amount;

	private float LoadTime;

	private float LoadTimeAmount;

	private float LifeTime;

	private void Update()
	{
		this.run_Load();
	}

	public void Show(EnumList.DIR _dir, float _time)
	{
		if (_dir == EnumList.DIR.Left)
		{
			// The first child is placed 30 units toward the facing side.
			base.transform.GetChild(0).localPosition = new Vector3(-30f, base.transform.GetChild(0).localPosition.y, 0f);
		}
		else
		{
			base.transform.GetChild(0).localPosition = new Vector3(30f, base.transform.GetChild(0).localPosition.y, 0f);
		}
		this.LifeTime = _time;
		this.LoadTime = 0f;
		// For example, _time 2 gives 0.5 per second, so the fill reaches 0.5 after one second.
		this.LoadTimeAmount = 1f / _time;
		this.img_Amount.fillAmount = 0f;
	}

	private void run_Load()
	{
		this.LoadTime += Time.deltaTime;
		this.img_Amount.fillAmount = this.LoadTimeAmount * this.LoadTime;
		// With _time 0 the object hides on the first Update.
		if (this.LoadTime > this.LifeTime)
		{
			base.gameObject.SetActive(false);
		}
	}
}
