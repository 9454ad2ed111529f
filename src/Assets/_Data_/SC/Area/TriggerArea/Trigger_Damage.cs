/*
 * Electric hazard area that damages the player and zombies on its floor while their positions fall
 * inside its box, checked every fixed step. It turns itself off once the player holds an Electric
 * item key. OnEnable sets the bounds, the floor and the damage.
 */
using UnityEngine;

public class Trigger_Damage : MonoBehaviour {

	private Transform Tm;

	public enum TYPE
	{
		Electric,
	};

	public TYPE Type;

	public BoxCollider Coll_DamageArea;
	public string Fx_DamageName;

	int Power;

	private Vector2 StartPos;
	private Vector2 EndPos;

	float DamageTime;

	int FloorNum;

	void Awake()
	{
		Tm = transform;
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed step. With a step above 0.01 s, the
		// 0.01 cooldown set after a hit has already run out by the next step.
		DamageTime -= Time.deltaTime;

		ItemKey_Check ();

		if(FloorNum == Manager.Instance.GetPlayerFloorNum())
		{
			if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()) && DamageTime < 0.0f)
			{
 				Manager.Instance.Damage(Power, EnumList.DIR.Right);

				PoolManager.Instance.Show_ObjectPool_Go(Fx_DamageName, Manager.Instance.GetPlayerPos());
				DamageTime = 0.01f;
			}
		}

		int _Max = Manager.Instance.GetZombieCount();
		for(int _i=0;_i<_Max;_i++)
		{
			if(FloorNum == Manager.Instance.ZombieList[_i].FloorNum)
			{
				if(GetAreaEnter(Manager.Instance.GetZombiePos_Vector2(_i)))
				{
					// Zombies are hit on every step they are inside, with no cooldown.
					Manager.Instance.ZombieList[_i].OnElectricDamage(0,0.5f);
				}
			}
		}					     
	}

	private bool GetTriggerEnter(int _floor, Vector2 _pos)
	{
		if(FloorNum == _floor)
		{
			if(GetAreaEnter(_pos))
			{
				return true;
			}
		}

		return false;
	}

	private void ItemKey_Check()
	{
		if(Manager.Instance.GetItemKey(EnumList.TRIGGERITEMKEY.Electric) > 0)
		{
			gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		Area_Init ();
		DamageTime = 0.0f;
		// Example: HpMax 100 and Def 5 give 30 + 5 = 35. The int cast truncates, so HpMax 101 also
		// yields 30 before Def is added.
		Power = (int)(Manager.Instance.GetPlayerHpMax () * 0.3f) + Manager.Instance.sc_Player.Def;
		FloorNum = Info.GetFloorNum (Tm.position.y);
	}

	private void Area_Init()
	{
		Vector3 size = Coll_DamageArea.size;
		Vector3 center = Coll_DamageArea.center;
		
		Vector2 pos = new Vector2 (Tm.position.x + center.x,
		                           Tm.position.y + center.y);
		
		StartPos.x = pos.x - size.x * 0.5f;
		EndPos.x = pos.x + size.x * 0.5f;
		
		StartPos.y = pos.y - size.y * 0.5f;
		EndPos.y = pos.y + size.y * 0.5f;
	}
	
	public bool GetAreaEnter(Vector2 _pos)
	{
		if(StartPos.x < _pos.x && EndPos.x > _pos.x &&
		   StartPos.y < _pos.y && EndPos.y > _pos.y)
		{
			return true;
		}

		return false;
	}
}
