/*
 * Kills zombies continuously for a set time. OnDeathCollBox enables the component with a duration.
 * Each Update then tests a 2D rectangle, built from the transform and half the BoxCollider size,
 * against each zombie box from Manager and kills those that overlap. The component disables itself
 * once the duration passes.
 */
using UnityEngine;

public class DeathCollBox : MonoBehaviour
{
	private Vector2 AttackBoxSize;

	public EnumList.AXIS X;

	public EnumList.AXIS Y = EnumList.AXIS.Y;

	private float ShowTime;

	private float EndTime;

	private void Update()
	{
		this.ShowTime += Time.deltaTime;
		if (this.ShowTime > this.EndTime)
		{
			this.Active(false);
			return;
		}
		this.run_CollCheck();
	}

	public void Active(bool _state)
	{
		// Only the component is toggled, so the GameObject stays active while Update stops
		// running.
		base.enabled = _state;
	}

	public void OnDeathCollBox(float _time)
	{
		this.ShowTime = 0f;
		this.EndTime = _time;
		this.Active(true);
	}

	private void OnEnable()
	{
		Vector3 boxSize = base.GetComponent<BoxCollider>().size;
		this.AttackBoxSize.x = boxSize[(int)this.X] * 0.5f;
		this.AttackBoxSize.y = boxSize[(int)this.Y] * 0.5f;
	}

	private void run_CollCheck()
	{
		Vector2 boxCenter = base.transform.position;
		Vector2 boxMin = new Vector2(boxCenter.x - this.AttackBoxSize.x, boxCenter.y - this.AttackBoxSize.y);
		Vector2 boxMax = new Vector2(boxCenter.x + this.AttackBoxSize.x, boxCenter.y + this.AttackBoxSize.y);
		int zombieCount = Manager.Instance.GetZombieCount();
		// Walked from last to first, so a removal at index i leaves the lower indices still to be
		// checked unchanged.
		for (int i = zombieCount - 1; i >= 0; i--)
		{
			Vector4 zombieCollBoxSize = Manager.Instance.GetZombieCollBoxSize(i);
			if (Info.GetBoxColl(boxMin, boxMax, new Vector2(zombieCollBoxSize.x, zombieCollBoxSize.y), new Vector2(zombieCollBoxSize.z, zombieCollBoxSize.w)))
			{
				Manager.Instance.ZombieDamageKill(i);
			}
		}
	}
}
