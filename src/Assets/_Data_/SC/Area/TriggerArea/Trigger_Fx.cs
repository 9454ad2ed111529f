/*
 * Shows pooled effects where the player and zombies stand inside a box region. Each Update
 * advances two timers, turns the object off once an Electric item key is held, then runs the edge
 * pass and the in-area pass. The edge pass swaps the player's foot sound and plays Fx_InName when
 * the player enters or leaves. The in-area pass places FxMoveList or FxIdleList entries at each
 * occupant's X on the object's Y, picking idle when the occupant has not moved since the last
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trigger_Fx : MonoBehaviour {

	private Transform Tm;

	public BoxCollider Coll_DamageArea;
	public string Fx_InName;
	
	public bool Player = true;
	public bool Zombie = true;
	public bool Npc = true;
	
	public bool Fx_AreaIn;
	public bool Fx_AreaIng = true;

	/// <summary>
	/// Slot 0 of each list belongs to the player and slots 1 to 5 to zombies, so both lists need
	/// six entries when zombies are tracked.
	/// </summary>
	public Hide[] FxMoveList;
	public Hide[] FxIdleList;

	int FloorNum;
	int BlockNum;

	float PlayerPosX;

	/// <summary>
	/// Zombie X positions drawn on the previous frame. A current position within 0.1 of one of them
	/// counts as idle.
	/// </summary>
	private List<float> ZombieOldPosX = new List<float>();
	private List<float> ZombiePosX = new List<float>();
	
	private Vector2 StartPos;
	private Vector2 EndPos;

	float IngTime;
	float InTime;

	bool bPlayerIn;


	void Awake()
	{
		Tm = transform;
	}

	void Update()
	{
		InTime += Time.deltaTime;
		IngTime += Time.deltaTime;

		ItemKey_Check ();
		run_ShowFxIn ();
		run_ShowFxIng ();
	}

	private void run_ShowFxIng()
	{
		if (!Fx_AreaIng) 
		{
			return;
		}

		if (Player) 
		{
			if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
			{
				Vector3 _pos = Manager.Instance.GetPlayerPos();
				_pos.y = Tm.position.y;

				// This is an exact float comparison. Any movement gives a move effect every frame,
				// while standing still gives an idle effect only once IngTime passes 1 s.
				if(_pos.x == PlayerPosX)
				{
					if(IngTime > 1.0f)
					{
						PlayerPosX = _pos.x;
						FxIdleList[0].gameObject.SetActive(true);
						FxIdleList[0].transform.position = _pos;
						FxIdleList[0].currentTime = 0.0f;
						IngTime = 0.0f;
					}
				}else{
		
					PlayerPosX = _pos.x;
					FxMoveList[0].gameObject.SetActive(true);
					FxMoveList[0].transform.position = _pos;
					FxMoveList[0].currentTime = 0.0f;
				}			
			}
		}

		if (Zombie) 
		{
			int _Max = Manager.Instance.GetZombieCount();			

			ZombiePosX.Clear();

			for(int _i=0;_i<_Max;_i++)
			{
				if(Manager.Instance.ZombieList[_i].FloorNum == FloorNum)
				{
					if(GetAreaEnter(Manager.Instance.GetZombiePos_Vector2(_i)))
					{
						Vector3 _pos = Manager.Instance.ZombieList[_i].Tm.position;
						_pos.y = Tm.position.y;

						bool _Check = true;

						for(int _j=0;_j<ZombiePosX.Count;_j++)
						{
							// A zombie within 0.1 in X of one already listed is merged into that
							// effect position.
							if(Info.Distance(ZombiePosX[_j], _pos.x) < 0.1f)
							{
								_Check = false;
							}
						}

						if(_Check)
						{
							ZombiePosX.Add(_pos.x);
						}
					}
				}
			}


			// Caps zombie effects at five. Example: with 7 distinct positions, only the first 5
			// get slots 1 to 5.
			int _FxCount = ZombiePosX.Count < 6 ? ZombiePosX.Count:5;
			int _IdeID = 1;
			int _MoveID = 1;

			for(int _i=0;_i<_FxCount;_i++)
			{
				Vector3 _pos = Tm.position;
				_pos.x = ZombiePosX[_i];

				bool _bIdle = false;

				for(int _j=0;_j<ZombieOldPosX.Count;_j++)
				{
					if(Info.Distance(ZombieOldPosX[_j], ZombiePosX[_i]) < 0.1f)
					{
						_bIdle = true;
					}
				}

				if(_bIdle)
				{
					FxIdleList[_IdeID].gameObject.SetActive(true);
					FxIdleList[_IdeID].transform.position = _pos;

					FxIdleList[_IdeID].currentTime = 0.0f;
					_IdeID += 1;
					// IngTime is shared, so a zombie idle effect also delays the player's next
					// idle effect.
					IngTime = 0.0f;
				}else{
					FxMoveList[_MoveID].gameObject.SetActive(true);
					FxMoveList[_MoveID].transform.position = _pos;
					FxMoveList[_MoveID].currentTime = 0.0f;
					_MoveID += 1;
				}
			}

			// Stores every distinct position, including any beyond the fifth, for next frame's
			// idle test.
			ZombieOldPosX.Clear();
			for(int _i=0;_i<ZombiePosX.Count;_i++)
			{
				ZombieOldPosX.Add(ZombiePosX[_i]);
			}
		}
	}

	private void run_ShowFxIn()
	{
		if (!Fx_AreaIn) 
		{
			return;
		}

		// Edge checks run at most about every 0.1 s.
		if (InTime > 0.1f) 
		{
			if (Player) 
			{
				if(GetAreaEnter(Manager.Instance.GetPlayerPos_Vector2()))
				{
					Manager.Instance.SetFootSound(Sound.SOUNDMENU.run_Pc_Water);

					Vector3 _pos = Manager.Instance.GetPlayerPos();
					_pos.y = Tm.position.y;

					// bPlayerIn makes the effect play once on entering and once on leaving, not on
					// every check.
					if(!bPlayerIn)
					{
						PoolManager.Instance.Show_ObjectPool_Go(Fx_InName, _pos);
						bPlayerIn = true;
					}

				}else if(bPlayerIn)
				{
					Manager.Instance.SetFootSound(Sound.SOUNDMENU.run_Pc);

					Vector3 _pos = Manager.Instance.GetPlayerPos();
					_pos.y = Tm.position.y;

					PoolManager.Instance.Show_ObjectPool_Go(Fx_InName, _pos);
					bPlayerIn = false;
				}			

			}

			InTime = 0.0f;
		}		  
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

		// Starting both timers at 1 lets effects show on the first frame after enabling.
		IngTime = 1.0f;
		InTime = 1.0f;

		FloorNum = Info.GetFloorNum (Tm.position.y);
		BlockNum = Manager.Instance.GetBlockNum (FloorNum, Tm.position.x);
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
