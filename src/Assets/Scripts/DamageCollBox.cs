/*
 * Delivers a single delayed area hit. Set arms it with a delay and a damage range, and Update
 * counts time until the delay passes. OnHit then runs once and sets the bHit latch. It turns the
 * transform position and half of two BoxCollider dimensions into a 2D rectangle, then asks
 * Info.GetBoxColl about each box Manager reports. For a Player or Npc target type it damages the
 * player and both NPC types by a random amount in the range; for any other type it kills each
 * overlapping zombie.
 */
using System;
using UnityEngine;

public class DamageCollBox : MonoBehaviour
{
	private Vector2 AttackBoxSize;

	public EnumList.AXIS X;

	public EnumList.AXIS Y = EnumList.AXIS.Y;

	/// <summary>
	/// Index 0 is the minimum damage and index 1 the maximum, both inclusive.
	/// </summary>
	public int[] Power = new int[2];

	private float ShowTime;

	private float EndTime;

	public EnumList.UNITTYPE TargetType;

	private bool bHit;

	private void Update()
	{
		// GetDist is object x minus player x, so this deactivates the object once it lies more
		// than ZombieHideDist to the player's left.
		if (this.GetDist(Manager.Instance.GetPlayerPosX()) < -Info.ZombieHideDist)
		{
			base.gameObject.SetActive(false);
		}
		// Once OnHit sets bHit, later frames do nothing until Set clears it.
		if (this.bHit)
		{
			return;
		}
		this.ShowTime += Time.deltaTime;
		if (this.ShowTime > this.EndTime)
		{
			this.OnHit();
		}
	}

	/// <summary>
	/// Clears the timer and the latch, so a reused box can be armed again.
	/// </summary>
	public void Set(float _hitTime, int _powerMin, int _powerMax)
	{
		this.bHit = false;
		this.ShowTime = 0f;
		this.EndTime = _hitTime;
		this.Power[0] = _powerMin;
		this.Power[1] = _powerMax;
	}

	public void Set(EnumList.DIR _dir, float _speed, float _hitTime, int _powerMin, int _powerMax)
	{
		this.Set(_hitTime, _powerMin, _powerMax);
	}

	public float GetDist(float _x)
	{
		return base.transform.position.x - _x;
	}

	public void Active(bool _state)
	{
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
		// The enum value is used as the index into the collider size vector; with X at 0 and Y at
		// 2, a size of (2,1,4) gives half-extents 1 and 2.
		this.AttackBoxSize.x = boxSize[(int)this.X] * 0.5f;
		this.AttackBoxSize.y = boxSize[(int)this.Y] * 0.5f;
	}

	private void OnHit()
	{
		this.bHit = true;
		Vector2 boxCenter = base.transform.position;
		Vector2 boxMin = new Vector2(boxCenter.x - this.AttackBoxSize.x, boxCenter.y - this.AttackBoxSize.y);
		Vector2 boxMax = new Vector2(boxCenter.x + this.AttackBoxSize.x, boxCenter.y + this.AttackBoxSize.y);
		EnumList.DIR dir = EnumList.DIR.Right;
		if (this.TargetType == EnumList.UNITTYPE.Player || this.TargetType == EnumList.UNITTYPE.Npc)
		{
			Vector4 playerCollBoxSize = Manager.Instance.GetPlayerCollBoxSize();
			if (Info.GetBoxColl(boxMin, boxMax, new Vector2(playerCollBoxSize.x, playerCollBoxSize.y), new Vector2(playerCollBoxSize.z, playerCollBoxSize.w)))
			{
				// Left when the player's x is at or left of the box centre.
				dir = ((Manager.Instance.GetPlayerPosX() <= boxCenter.x) ? EnumList.DIR.Left : EnumList.DIR.Right);
				// Random.Range on ints excludes its upper bound, so the +1 makes the maximum
				// reachable: 5 and 8 yield 5 to 8.
				int power = UnityEngine.Random.Range(this.Power[0], this.Power[1] + 1);
				Manager.Instance.Damage(power, dir);
			}
			// Covers the first two NPCTYPE values and checks each NPC of both types by index.
			for (int i = 0; i < 2; i++)
			{
				EnumList.NPCTYPE npcType = (EnumList.NPCTYPE)i;
				int npcCount = Manager.Instance.GetNpcCount(npcType);
				for (int j = 0; j < npcCount; j++)
				{
					playerCollBoxSize = Manager.Instance.GetCollBoxSize(npcType, j);
					dir = ((Manager.Instance.GetNpcPosX(npcType, j) <= boxCenter.x) ? EnumList.DIR.Left : EnumList.DIR.Right);
					if (Info.GetBoxColl(boxMin, boxMax, new Vector2(playerCollBoxSize.x, playerCollBoxSize.y), new Vector2(playerCollBoxSize.z, playerCollBoxSize.w)))
					{
						int npcPower = UnityEngine.Random.Range(this.Power[0], this.Power[1] + 1);
						Manager.Instance.NpcDamage(npcType, j, npcPower, dir);
					}
				}
			}
			return;
		}
		// Reached only for other target types: overlapping zombies are killed outright rather than
		// damaged.
		int zombieCount = Manager.Instance.GetZombieCount();
		for (int k = 0; k < zombieCount; k++)
		{
			Vector4 zombieCollBoxSize = Manager.Instance.GetZombieCollBoxSize(k);
			if (Info.GetBoxColl(boxMin, boxMax, new Vector2(zombieCollBoxSize.x, zombieCollBoxSize.y), new Vector2(zombieCollBoxSize.z, zombieCollBoxSize.w)))
			{
				Manager.Instance.ZombieDamageKill(k);
			}
		}
	}
}
