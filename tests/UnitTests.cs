/*
 * Drives the game from its menu into either a stage built in code (Play) or a real Stage_n scene
 * (PlayStage), then steers the player with keys, the on-screen stick and buttons or direct calls
 * on Manager and the units. Time moves only through UnityHost's RunSeconds, RunFrames and Frame,
 * or through Hold, so each assertion reads the state after an exact stretch of play. The mgr and
 * player fields are shared by every test and are set by Play or PlayStage, so one of them must run
 * before either field is used; the weapon test goes through StartMenu alone. Zombies and npcs that
 * a Play callback creates are written into the test's locals from inside the scene builder, so
 * those locals are null until the scene has loaded. Most tests end by requiring that UnityHost
 * logged no exceptions during the run.
 */
using System;
using UnityEngine;
using Xunit;
using static Program;

// Jobs 6, 8-11: the player, zombies, npcs and the dummy weapon test, in small worlds built the way a stage holds them.
public class UnitTests : EngineTest
{
	/// <summary>
	/// The running game's Manager, read from Manager.Instance only after StartMenu, so it belongs
	/// to the game the test is driving.
	/// </summary>
	Manager mgr;
	/// <summary>
	/// The Manager's player unit; X, Y and most assertions read it.
	/// </summary>
	UnitPlayer player;

	// ---- the world -------------------------------------------------------------------------

	// the game from 0_Loading to its menu, then a stage of floors (BoxColliders on "BG") that _build fills
	void Play(Vector3 _start, Action<Transform> _build)
	{
		// Manager.Instance and its player are read only after StartMenu, so both fields point at
		// the objects of the running game.
		StartMenu();
		mgr = Manager.Instance;
		player = mgr.sc_Player;
		// The builder is registered under "UnitTest" before LoadScene asks for that name, so
		// _build's assignments to the caller's locals happen during the load.
		UnityHost.RegisterScene("UnitTest", () =>
		{
			// The root is switched on only after every child, _build's included, has been placed,
			// so all of the stage becomes active at once.
			Transform root = Scenes.Make("UnitTest", null, false).transform;
			// 40 wide and centred at x 10, the floor runs from x -10 to 30, and its top sits at y
			// 0, which is the height the tests expect a unit standing on it to have.
			Box(root, "Floor0", new Vector3(10f, -0.5f, 0f), new Vector3(40f, 1f, 2f));
			Scenes.Add<PlayerStartPoint>("PlayerStartPoint", root).transform.position = _start;
			_build(root);
			root.gameObject.SetActive(true);
		});
		// Stage 0 is made current before the load, as PlayStage does with its own number.
		mgr.SetCurrentStageNum(0);
		UnityEngine.SceneManagement.SceneManager.LoadScene("UnitTest");
		// 0.3 s lets the load and the start of play run before the game is required to be in play.
		UnityHost.RunSeconds(0.3f);
		Assert.True(mgr.isGamePlay());
	}

	/// <summary>
	/// Each box is placed by its centre and size under the given root, with "BG" passed to
	/// Scenes.Box; the tag is BG_COLL unless the caller gives another, as the ladder does with
	/// CLIMB.
	/// </summary>
	static void Box(Transform _root, string _name, Vector3 _center, Vector3 _size, string _tag = "BG_COLL")
	{
		Scenes.Box(_name, _root, _center, _size, "BG").tag = _tag;
	}

	/// <summary>
	/// Every zombie made this way is named Zombie_001, the name the spawn test uses to count a
	/// door's zombies.
	/// </summary>
	static UnitZombie Zombie(Transform _root, Vector3 _pos)
	{
		return Scenes.Zombie<UnitZombie>("Zombie_001", _root, _pos);
	}

	/// <summary>
	/// A tap is a 0.05 s hold of the key.
	/// </summary>
	static void Press(KeyCode _key)
	{
		Hold(_key, 0.05f);
	}

	/// <summary>
	/// Both read the player's live position each time, so a value taken before a wait is not
	/// updated.
	/// </summary>
	float X { get { return player.transform.position.x; } }
	float Y { get { return player.transform.position.y; } }

	// ---- job 8: player control ---------------------------------------------------------------

	[Fact]
	public void PlayerControl_Keyboard_ClimbsTheStageLadder_LetsGoAtFloor1_ClimbsOnToFloor2()
	{
		PlayStage(1);
		Hold(KeyCode.A, 2f);                     // the ladder left of the start stops the player
		// The player stops between 0.05 and 0.15, against the ladder.
		Assert.InRange(X, 0.05f, 0.15f);
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);

		Press(KeyCode.W);                        // jump key at a CLIMB wall: climb it
		Assert.Equal(EnumList.UNITACTION.climb_ing, player.MainState);
		UnityHost.RunSeconds(1.1f);
		Press(KeyCode.S);                        // the gun key lets go: down onto floor 1
		UnityHost.RunSeconds(0.5f);
		// Floor 1 lies at y 1.5, checked to two decimal places.
		Assert.Equal(1.5f, Y, 2);
		Assert.Equal(1, player.FloorNum);
		Hold(KeyCode.D, 1.6f);                   // into its water
		Assert.Equal(Sound.SOUNDMENU.run_Pc_Water, mgr.GetFootSound());

		// Back left to the ladder before climbing on to floor 2.
		Hold(KeyCode.A, 2f);
		Press(KeyCode.W);
		UnityHost.RunSeconds(3f);                // up to the ladder's top: floor 2
		Assert.Equal(3f, Y, 2);
		Assert.Equal(2, player.FloorNum);
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void PlayerControl_OnScreenStickAndButtons_JumpOverALowBox_LetGoOfALadder()
	{
		Play(new Vector3(2f, 0f, 0f), root =>
		{
			// The low box spans x 3.8 to 4.2 with its top at 0.5; the ladder spans x 8.8 to 9.2
			// and stands 3 high.
			Box(root, "LowBox", new Vector3(4f, 0.25f, 0f), new Vector3(0.4f, 0.5f, 2f));
			Box(root, "Ladder", new Vector3(9f, 1.5f, 0f), new Vector3(0.4f, 3f, 2f), "CLIMB");
		});
		UIJoystick stick = UnityEngine.Object.FindObjectOfType<UIJoystick>();
		Ctl_Button jump = Array.Find(UnityEngine.Object.FindObjectsOfType<Ctl_Button>(), b => b.BtnType == Ctl_Button.BTNTYPE.Jump);

		// The stick is pressed and dragged 60 to the right, and stays held until Stop below, so
		// the player keeps walking right through every wait.
		stick.OnPress(true);
		stick.OnDrag(new Vector2(60f, 0f));
		UnityHost.RunSeconds(2f);
		// 3.5 to 3.61 is short of the box's left face at 3.8, the player's own width keeping it
		// off the face.
		Assert.InRange(X, 3.5f, 3.61f);          // blocked by the low box
		// Pressed and released in the same frame, and the jump state is checked with no time run.
		jump.OnPress(true);
		jump.OnPress(false);
		Assert.Equal(EnumList.UNITACTION.jump, player.MainState);
		UnityHost.RunSeconds(1f);
		// Past 4.2 means it cleared the box's right face.
		Assert.True(X > 4.2f);                   // over it, landed on the floor
		Assert.Equal(0f, Y, 2);

		UnityHost.RunSeconds(4f);                // at the ladder: climb, then let go half way up
		// Stopped just short of the ladder's face at 8.8.
		Assert.InRange(X, 8.55f, 8.61f);
		jump.OnPress(true);
		jump.OnPress(false);
		UnityHost.RunSeconds(0.5f);
		Assert.Equal(EnumList.UNITACTION.climb_ing, player.MainState);
		Assert.True(Y > 0.5f);
		// The Manager's down button is what lets go of the ladder here.
		mgr.btn_Down();
		UnityHost.RunSeconds(1f);
		Assert.Equal(0f, Y, 2);
		// Once the stick stops, one frame is enough for the player to go idle.
		stick.Stop();
		UnityHost.Frame();
		Assert.Equal(EnumList.UNITACTION.idle, player.MainState);
		Assert.Empty(UnityHost.Exceptions);
	}

	// ---- job 9: combat -----------------------------------------------------------------------

	[Fact]
	public void Gun_BulletsRunOut_AndAMagazineReloadsThem_HudFollows()
	{
		UnitZombie zombie = null;
		Play(new Vector3(2f, 0f, 0f), root => zombie = Zombie(root, new Vector3(5.5f, 0f, 0f)));
		// The array's values are fed to the gun as given; the test relies on the three bullets its
		// comment names.
		player.SetGunStat(0, 0, new float[] { 1, 1, 0.1f, 3, 0 });      // 3 bullets of power 1
		ui_InGameInfo hud = mgr.sc_Ui_InGameInfo;
		Assert.Equal("3 / 3", hud.Label_BulletAmount[0].text);

		// Three shots, 0.1 s apart, empty the gun.
		for (int i = 0; i < 3; i++)
		{
			Press(KeyCode.S);
			UnityHost.RunSeconds(0.1f);
		}
		Assert.Equal("0 / 3", hud.Label_BulletAmount[0].text);
		// The zombie at 5.5 is in range of every shot, so it loses 3 HP at 1 each.
		Assert.Equal(zombie.Hp - 3, zombie.CurrentHp);
		Assert.True(Played(Sound.SOUNDMENU.Weapon0_Cast));

		Press(KeyCode.S);                                                 // reloading: no shot
		// 1.6 s covers the reload that the fourth press started.
		UnityHost.RunSeconds(1.6f);
		Assert.Equal("3 / 3", hud.Label_BulletAmount[0].text);
		Press(KeyCode.R);                                                 // no second gun: nothing spent
		UISprite[] mags = hud.img_MagazineList;                          // 3 magazines, 2 left
		// Magazine icon 2 is the last one shown; icon 3 is hidden.
		Assert.True(mags[2].gameObject.activeSelf && !mags[3].gameObject.activeSelf);
		// The first two icons share a colour and the third differs, the third being the spent one.
		Assert.True(mags[0].color == mags[1].color && mags[1].color != mags[2].color);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Hammer_KnocksBackAndStunsAZombie_KillsIt_ItDropsMoney()
	{
		UnitZombie zombie = null;
		Play(new Vector3(2f, 0f, 0f), root => zombie = Zombie(root, new Vector3(3.2f, 0f, 0f)));
		// Hp 100 with def 100 keeps the zombie's hits from moving the player out of place.
		player.SetArmorStat(0, new float[] { 100, 100, 0 });             // its hits do nothing
		// The test expects each swing to take 4 HP.
		player.SetHammerStat(0, new float[] { 4, 4, 0, 2, 5 });
		UnityHost.RunSeconds(1f);
		float x = zombie.transform.position.x;
		// After 1 s the zombie has walked from 3.2 to within 0.5 to 1 of the player at 2.
		Assert.InRange(x - X, 0.5f, 1f);                                  // came at the player, in the hammer's reach

		Press(KeyCode.E);
		UnityHost.RunSeconds(0.4f);
		Assert.Equal(zombie.Hp - 4, zombie.CurrentHp);
		Assert.True(Played(Sound.SOUNDMENU.HammerAttack));
		Assert.Equal(EnumList.UNITACTION.stop, zombie.MainState);         // knocked back, then stunned
		// Pushed back more than 0.2 from where it stood when hit.
		Assert.True(zombie.transform.position.x > x + 0.2f);
		// 2 s later the stun has ended.
		UnityHost.RunSeconds(2f);
		Assert.NotEqual(EnumList.UNITACTION.stop, zombie.MainState);

		// Up to five more swings, stopping once the zombie is gone; each one turns the player to
		// face it and puts the player 0.5 away on its near side, e.g. a zombie at 6 with the
		// player at 2 puts the player at 5.5, facing right.
		for (int i = 0; i < 5 && zombie.gameObject.activeSelf; i++)
		{
			player.SetDIr(zombie.transform.position.x < X ? EnumList.DIR.Left : EnumList.DIR.Right);
			player.SetUnitPos(zombie.transform.position - new Vector3(0.5f * (zombie.transform.position.x < X ? -1 : 1), 0, 0));
			Press(KeyCode.E);
			UnityHost.RunSeconds(1.1f);
		}
		// A dead zombie is switched off and taken out of ZombieList.
		Assert.False(zombie.gameObject.activeSelf);
		Assert.DoesNotContain(zombie, mgr.ZombieList);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Hammer_KnocksAZombieOffALedge_ItFallsOnAwayFromThePlayer()
	{
		UnitZombie zombie = null;
		Play(new Vector3(3f, 3f, 0f), root =>
		{
			// The zombie is made on the ledge, then moved next to the player once the scene is
			// loaded.
			Box(root, "Ledge", new Vector3(1f, 1.5f, 0f), new Vector3(6f, 3f, 2f));    // x -2 to 4, its top at 3
			zombie = Zombie(root, new Vector3(-1f, 3f, 0f));
		});
		player.SetArmorStat(0, new float[] { 100, 100, 0 });
		player.SetHammerStat(0, new float[] { 1, 1, 0, 2, 5 });
		// 0.7 right of the player at 3 and 0.3 short of the edge at 4.
		zombie.SetUnitPos(new Vector3(3.7f, 3f, 0f));                    // by the edge, in the hammer's reach
		Press(KeyCode.E);
		UnityHost.RunSeconds(1f);
		// It ends on Floor0's top, y 0.
		Assert.Equal(0f, zombie.transform.position.y, 2);
		Assert.True(zombie.transform.position.x > 4f);                    // down past the edge, not drifted back under the ledge
	}

	[Fact]
	public void Item_BombIsThrownAndHurtsTheZombiesNearIt_ThenWaitsForItsTime()
	{
		UnitZombie near = null, far = null;
		Play(new Vector3(2f, 0f, 0f), root =>
		{
			near = Zombie(root, new Vector3(4f, 0f, 0f));
			far = Zombie(root, new Vector3(12f, 0f, 0f));
		});
		// Stun is switched off on both zombies.
		near.StunActive = far.StunActive = false;
		// Item slot 2 is the thrown bomb, used with J.
		player.SetItemStat(2, new float[] { 3, 4, 5, 2 });

		Press(KeyCode.J);
		UnityHost.RunSeconds(1.2f);
		// The zombie at 4 loses 3 to 4 HP; the one at 12 is far enough away to lose none.
		Assert.InRange(near.Hp - near.CurrentHp, 3, 4);
		Assert.Equal(far.Hp, far.CurrentHp);

		int hp = near.CurrentHp;
		Press(KeyCode.J);                                                  // 5 s until the next
		UnityHost.RunSeconds(1.2f);
		// The second throw does nothing, so the near zombie's HP is unchanged.
		Assert.Equal(hp, near.CurrentHp);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Item_MineLaidWhereThePlayerStands_GoesAfterItsLifeTime()
	{
		Play(new Vector3(2f, 0f, 0f), root => { });
		// The item slot with index ITEM.Die is the one that lays the mine.
		player.SetItemStat((int)EnumList.ITEM.Die, new float[] { 3, 4, 5, 1 });
		Press(KeyCode.J);
		// Looked for right after the press, since the mine is laid at once.
		Item_Mine mine = UnityEngine.Object.FindObjectOfType<Item_Mine>();
		// At the player's x of 2.
		Assert.Equal(2f, mine.transform.position.x, 2);
		// Still there after 28 s and gone by 30 s, so its life ends between the two.
		UnityHost.RunSeconds(28f);
		Assert.True(mine.gameObject.activeSelf);
		UnityHost.RunSeconds(2f);
		Assert.False(mine.gameObject.activeSelf);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Damage_ArmorDefSubtracted_HudShowsHp_DeathGoesToYouDie()
	{
		Play(new Vector3(2f, 0f, 0f), root => { });
		// Hp 50 and def 5: a hit of 15 takes 10, leaving 40.
		player.SetArmorStat(0, new float[] { 50, 5, 0 });
		mgr.Damage(15, EnumList.DIR.Left);
		Assert.Equal(40, player.CurrentHp);
		Assert.Equal("40 / 50", mgr.sc_Ui_InGameInfo.Label_HpAmount.text);
		mgr.Damage(3, EnumList.DIR.Left);                                 // under the def: nothing
		Assert.Equal(40, player.CurrentHp);

		// 100 is enough to kill from 40.
		mgr.Damage(100, EnumList.DIR.Right);
		Assert.Equal(EnumList.UNITACTION.death, player.MainState);
		// A dead player does not move: Move returns 0.
		Assert.Equal(0f, player.Move(EnumList.DIR.Right));
		// 2 s after death the game is in the YouDie menu.
		UnityHost.RunSeconds(2f);
		Assert.Equal(EnumList.MENU.YouDie, mgr.GetMode());
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Armor_AutoHeal_HealsEveryFewSeconds_UpToTheMax()
	{
		Play(new Vector3(2f, 0f, 0f), root => { });
		// Armor slot 1 with hp 50, def 0: the test expects 3 HP healed each AutoHealTime.
		player.SetArmorStat(1, new float[] { 50, 0, 3 });
		// With def 0 the 10 damage leaves 40.
		mgr.Damage(10, EnumList.DIR.None);
		UnityHost.RunSeconds(Info.AutoHealTime + 0.1f);
		// One tick: 40 + 3 = 43.
		Assert.Equal(43, player.CurrentHp);
		UnityHost.RunSeconds(Info.AutoHealTime * 4);
		// Four more ticks would reach 55; the heal stops at the max of 50.
		Assert.Equal(50, player.CurrentHp);
	}

	// ---- job 10: zombies ---------------------------------------------------------------------

	[Fact]
	public void Zombie_ChasesThePlayerOnItsFloorAndHitsIt_OneUpstairsStays()
	{
		UnitZombie chaser = null, upstairs = null;
		Play(new Vector3(2f, 0f, 0f), root =>
		{
			// Floor1 spans x 7 to 13 and its top is at y 1.5, where the upstairs zombie stands.
			Box(root, "Floor1", new Vector3(10f, 1.4f, 0f), new Vector3(6f, 0.2f, 2f));
			chaser = Zombie(root, new Vector3(3.8f, 0f, 0f));           // sight: 2 behind it
			upstairs = Zombie(root, new Vector3(9f, 1.5f, 0f));
		});
		Assert.Equal(1, upstairs.FloorNum);
		int hp = player.CurrentHp;

		UnityHost.RunSeconds(4f);
		// The chaser has walked from 3.8 to below 3.1, toward the player at 2, and faces left.
		Assert.True(chaser.transform.position.x < 3.1f);
		Assert.Equal(EnumList.DIR.Left, chaser.Dir);
		Assert.True(player.CurrentHp < hp);
		Assert.True(Played(Sound.SOUNDMENU.Damage_Pc));
		// The HUD shows hp as "current / max".
		Assert.Equal(player.CurrentHp + " / " + player.Hp, mgr.sc_Ui_InGameInfo.Label_HpAmount.text);
		// The zombie on floor 1 has not moved from 9.
		Assert.Equal(9f, upstairs.transform.position.x, 2);

		// the hammer reaches the zombie hitting the player; gun 5 (range 0) the one touching it
		player.SetHammerStat(0, new float[] { 4, 4, 0, 0, 5 });
		player.SetArmorStat(0, new float[] { 100, 100, 0 });             // its hits no longer push the player
		UnityHost.RunSeconds(1f);
		// 1.2 right of the player, within the hammer's reach.
		chaser.SetUnitPos(player.transform.position + new Vector3(1.2f, 0f, 0f));   // where a stage's zombies hit from
		Press(KeyCode.E);
		UnityHost.RunSeconds(0.4f);
		// The hammer takes 4.
		Assert.Equal(chaser.Hp - 4, chaser.CurrentHp);
		// Gun slot 0 becomes gun 5, power 1.
		player.SetGunStat(0, 5, new float[] { 1, 1, 0.1f, 3, 0 });
		// 0.35 right, touching the player.
		chaser.SetUnitPos(player.transform.position + new Vector3(0.35f, 0f, 0f));
		Press(KeyCode.S);
		// Checked with no time run after the press, and the 4 from the hammer plus 1 from the shot
		// make 5.
		Assert.Equal(chaser.Hp - 5, chaser.CurrentHp);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Zombie_ASirenLuresItFromThePlayer_AnOrderedMoveStopsAtItsSpot()
	{
		UnitZombie zombie = null;
		Play(new Vector3(2f, 0f, 0f), root => zombie = Zombie(root, new Vector3(5f, 0f, 0f)));
		// The siren is at x 10.
		zombie.SetItemSiren(10f, 5f);
		UnityHost.RunSeconds(1f);
		// It has moved right from 5, away from the player at 2.
		Assert.True(zombie.transform.position.x > 5.3f);    // toward the siren at 10, away from the player at 2

		zombie.SetItemSirenEnd();
		float to = zombie.transform.position.x - 1.25f;                 // two and a half steps of half a unit a frame
		zombie.SetOrderMove(zombie.transform.position, new Vector3(to, 0f, 0f), new Vector3(30f, 30f, 30f));
		// With half-unit steps, a move that did not stop would pass the target after three frames;
		// 12 frames give it room to settle, and the equality requires it to end on the target.
		UnityHost.RunFrames(12);
		Assert.NotEqual(EnumList.UNITACTION.OrderMove, zombie.MainState);
		Assert.Equal(to, zombie.transform.position.x, 2);
	}

	[Fact]
	public void Zombie_ClimbsALowStepOnItsWay()
	{
		UnitZombie zombie = null;
		Play(new Vector3(2.5f, 0.4f, 0f), root =>
		{
			// The step spans x 0 to 4, 0.4 high; the player starts on it at 2.5.
			Box(root, "Step", new Vector3(2f, 0.2f, 0f), new Vector3(4f, 0.4f, 2f));
			zombie = Zombie(root, new Vector3(4.4f, 0f, 0f));
		});
		UnityHost.RunSeconds(3f);
		// The zombie ends on the step's top, y 0.4.
		Assert.Equal(0.4f, zombie.transform.position.y, 2);
		// Below 3.9 means it is on the step, past its edge at 4.
		Assert.True(zombie.transform.position.x < 3.9f);
		Assert.Empty(UnityHost.Exceptions);
	}

	// the stage's spawns, events and damage kinds (example/Scenes.Spawns), on Stage_<n> with its placed zombies asleep
	void PlayStage(int _n, int _lv = 0)
	{
		// Like Play, but loads the real Stage_n with its own zombies, spawns and events.
		StartMenu();
		mgr = Manager.Instance;
		player = mgr.sc_Player;
		mgr.SetBaseInfo(EnumList.BASEINFOTYPE.Max_0_Stage, 1);          // past the tutorials
		mgr.SetStageLv(_lv);
		mgr.SetCurrentStageNum(_n);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Stage_" + _n);
		UnityHost.RunSeconds(0.3f);
		// The spawn test finds ZombieList empty right after this, so switching a zombie off takes
		// it out of the list; the loop iterates a copy so it does not read a list that changes
		// under it.
		foreach (UnitZombie z in mgr.ZombieList.ToArray())
			z.gameObject.SetActive(false);
		// Hp 200 and def 0, so a hit's damage is 200 less the remaining HP.
		player.SetArmorStat(0, new float[] { 200, 0, 0 });
	}

	UnitZombie Kind(EnumList.ZOMBIEATTACK _kind)
	{
		// The first zombie in ZombieList with that attack type, or null when none is listed.
		return mgr.ZombieList.Find(z => z.AttackType == _kind);
	}

	[Fact]
	public void Spawns_PointAndDoorBringZombiesAsThePlayerComes_TheBoomZombiesBlastHurtsOnce()
	{
		PlayStage(1, 1);
		Assert.Empty(mgr.ZombieList);
		player.SetUnitPos(new Vector3(9f, 0f, 0f));                       // the block of the point at x 17 comes into view
		UnityHost.RunFrames(2);
		// Exactly one zombie on floor 0 has appeared.
		UnitZombie boom = Assert.Single(mgr.ZombieList, z => z.FloorNum == 0);    // (floor 2's point too)
		Assert.Equal(EnumList.ZOMBIEATTACK.Boom, boom.AttackType);
		Assert.Equal(17f, boom.transform.position.x, 2);

		player.SetUnitPos(new Vector3(16f, 0f, 0f));                      // in its reach: it blows up
		UnityHost.RunSeconds(0.5f);
		Assert.False(boom.gameObject.activeSelf);
		int hp = player.CurrentHp;
		// 30 % of 200 is 60, so the loss lies between 60 and 70.
		Assert.InRange(200 - hp, 60, 70);                                 // 30 % of the hp max (+ up to 10)
		UnityHost.RunSeconds(1f);
		// A second later the HP has not dropped again: the blast hurts once.
		Assert.Equal(hp, player.CurrentHp);

		player.SetUnitPos(new Vector3(12f, 0f, 0f));                      // by the door at 14: 1 + the level (Normal) zombies, from 1.1 s
		UnityHost.RunSeconds(0.9f);
		// None yet after 0.9 s.
		Assert.DoesNotContain(mgr.ZombieList, z => z.name == "Zombie_001" && z.FloorNum == 0);
		UnityHost.RunSeconds(0.4f);
		// By 1.3 s there is one, in its stop state.
		Assert.Equal(EnumList.UNITACTION.stop, Assert.Single(mgr.ZombieList, z => z.name == "Zombie_001" && z.FloorNum == 0).MainState);   // rising
		UnityHost.RunSeconds(3f);
		// At level 1 the door brings 1 + 1 = 2.
		Assert.Equal(2, mgr.ZombieList.FindAll(z => z.name == "Zombie_001" && z.FloorNum == 0).Count);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void EventBoom_BlowsAsThePlayerComes_KillsTheZombiesByIt_TheBarricadeGoes()
	{
		PlayStage(5);
		player.SetUnitPos(new Vector3(21.5f, 0f, 0f));
		UnityHost.RunFrames(2);
		ZS_EventBoom gas = UnityEngine.Object.FindObjectOfType<ZS_EventBoom>();
		gas.AnimationPlay = false;                                        // one set up with no animation
		gas.sc_Ani = null;
		UnitZombie cutter = Kind(EnumList.ZOMBIEATTACK.JumpCutter), boom = Kind(EnumList.ZOMBIEATTACK.Boom), jump = Kind(EnumList.ZOMBIEATTACK.Jump);
		boom.SetUnitPos(new Vector3(27f, 0f, 0f));                        // two in its death box (25.5 - 28.5)
		BoxCollider barricade = GameObject.Find("Barricade").GetComponent<BoxCollider>();
		UnityHost.RunSeconds(0.6f);
		Assert.NotNull(GameObject.Find("fx_gas(Clone)"));                  // its gas while it waits

		player.SetUnitPos(new Vector3(23.5f, 0f, 0f));                    // into its area: it blows a second later
		UnityHost.RunSeconds(0.8f);
		// 0.8 s after the player comes in, the cutter lives and the barricade still blocks.
		Assert.True(cutter.gameObject.activeSelf && barricade.enabled);
		UnityHost.RunSeconds(0.5f);
		// By 1.3 s both zombies in the death box are gone.
		Assert.False(cutter.gameObject.activeSelf || boom.gameObject.activeSelf);
		// The jump zombie, outside the box, lives.
		Assert.True(jump.isLife());
		UnityHost.RunSeconds(1f);
		// The barricade's collider is switched off a second after the blast.
		Assert.False(barricade.enabled);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Zombie_StunnedByAShot_DoesNotAttackUntilTheStunEnds()
	{
		UnitZombie zombie = null;
		Play(new Vector3(2f, 0f, 0f), root => zombie = Zombie(root, new Vector3(4f, 0f, 0f)));
		player.SetGunStat(0, 0, new float[] { 1, 1, 0.1f, 30, 2f });     // a shot stuns for 2 s
		player.SetArmorStat(0, new float[] { 100, 0, 0 });
		Press(KeyCode.S);
		// The zombie is stopped straight after the shot.
		Assert.Equal(EnumList.UNITACTION.stop, zombie.MainState);
		UnityHost.RunSeconds(1.8f);
		// At about 1.8 s the zombie has not hurt the player yet.
		Assert.Equal(100, player.CurrentHp);
		UnityHost.RunSeconds(1.5f);
		// At about 3.3 s, once the stun is over, it has.
		Assert.True(player.CurrentHp < 100);
	}

	[Fact]
	public void Zombie_FireBurnsUntilItDies_LightningStrikesSixTimes()
	{
		UnitZombie burning = null, struck = null;
		Play(new Vector3(2f, 0f, 0f), root =>
		{
			burning = Zombie(root, new Vector3(12f, 0f, 0f));
			struck = Zombie(root, new Vector3(14f, 0f, 0f));
		});
		// The test expects fire to hit for 3 every 0.5 s.
		burning.OnFireDamage(3, 0.5f);
		struck.OnLightingDamage(1, 0.3f, 0f);
		UnityHost.RunSeconds(1.1f);
		// By 1.1 s two fire hits have landed: 2 × 3 = 6.
		Assert.Equal(burning.Hp - 6, burning.CurrentHp);
		UnityHost.RunSeconds(2f);
		Assert.False(burning.gameObject.activeSelf);
		// Six strikes of 1 by 3.1 s.
		Assert.Equal(struck.Hp - 6, struck.CurrentHp);
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void FinishMode_TheHammerBringsItOn_FinishIconShows_TheNextHammerFinishesForFiveCoins()
	{
		PlayStage(3);
		player.SetArmorStat(0, new float[] { 100, 100, 0 });
		// 17 damage: 28 - 17 = 11, which is the finish mode's point.
		player.SetHammerStat(0, new float[] { 17, 17, 0, 0.5f, 5 });
		player.SetUnitPos(new Vector3(23.6f, 0f, 0f));
		UnityHost.RunFrames(2);
		UnitZombie zombie = Kind(EnumList.ZOMBIEATTACK.Jump);             // Zombie_003: hp 28, finish mode at 40 % (11)
		Press(KeyCode.E);
		UnityHost.RunSeconds(0.5f);
		Assert.Equal(11, zombie.CurrentHp);
		Assert.True(zombie.isFinishMode());
		Assert.Equal(EnumList.UNITACTION.stop, zombie.MainState);
		FollowText[] shown = mgr.sc_IconList.GetComponentsInChildren<FollowText>();
		Assert.Contains(shown, t => t.name.StartsWith("go_ui_FinishIcon"));
		Assert.DoesNotContain(shown, t => t.name.StartsWith("go_ui_FinishHintIcon"));

		UnityHost.RunSeconds(0.5f);
		// 0.6 left of the zombie, facing it.
		player.SetUnitPos(zombie.transform.position - new Vector3(0.6f, 0f, 0f));
		Press(KeyCode.E);
		UnityHost.RunSeconds(1.5f);
		Assert.False(zombie.gameObject.activeSelf);
		// The finishing blow earns 5 in Money_0.
		Assert.Equal(5, mgr.GetObtatinMoney(EnumList.BASEINFOTYPE.Money_0));
		Assert.Empty(UnityHost.Exceptions);
	}

	// ---- job 11: npcs ------------------------------------------------------------------------

	[Fact]
	public void Npc_WalksAheadOfThePlayer_AndShootsTheZombieItMeets()
	{
		UnitNpc npc = null;
		UnitZombie zombie = null;
		Play(new Vector3(2f, 0f, 0f), root =>
		{
			// The npc is made at 3 and the zombie at 7.5, ahead of it to the right.
			npc = Scenes.Npc(root, new Vector3(3f, 0f, 0f), false);
			npc.MoveType = EnumList.DIR.Right;                              // its own way, not the stages' following
			zombie = Zombie(root, new Vector3(7.5f, 0f, 0f));
		});
		// The NpcOn event is what activates the npc.
		mgr.OnIngameEvent(npc.gameObject, Scenes.Events(EnumList.EVENTLIST.NpcOn), 0);
		UnityHost.RunSeconds(0.2f);
		Assert.True(mgr.GetNpcActive());
		// Exactly one human npc is counted once it is active.
		Assert.Equal(1, mgr.GetNpcCount(EnumList.NPCTYPE.Human));
		Assert.True(npc.Hp > 0);

		UnityHost.RunSeconds(1f);
		// It has walked right, past 3.5.
		Assert.True(npc.transform.position.x > 3.5f);
		UnityHost.RunSeconds(5f);
		// By 6.2 s its shots have killed the zombie.
		Assert.False(zombie.gameObject.activeSelf);
		Assert.True(npc.isLife());
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void NpcEnemy_OfStage33_FindsThePlayerByItsBody_AndShootsIt()
	{
		PlayStage(32);
		// The first npc with bEnemy set.
		UnitNpc enemy = Array.Find(UnityEngine.Object.FindObjectsOfType<UnitNpc>(), n => n.bEnemy);
		int hp = player.CurrentHp;
		Hold(KeyCode.D, 2f);                     // past the key area that wakes the npcs: the enemy comes and shoots
		Transform shots = PoolManager.Instance.tm_Unit;
		bool shot = false;
		// For up to 150 frames, the pooled objects under tm_Unit are searched for an active
		// fx_gun2 within 0.05 of the enemy's x: a shot leaving the enemy.
		for (int f = 0; f < 150 && !shot; f++)
		{
			UnityHost.Frame();
			for (int i = 0; i < shots.childCount; i++)
				shot |= shots.GetChild(i).name.StartsWith("fx_gun2") && shots.GetChild(i).gameObject.activeSelf
					&& Mathf.Abs(shots.GetChild(i).position.x - enemy.transform.position.x) < 0.05f;
		}
		Assert.True(shot);                       // (the stage's zombies put away: its only targets are people)
		Assert.True(enemy.isLife());
		UnityHost.RunSeconds(0.5f);
		Assert.True(player.CurrentHp < hp);      // its attacks (AttackTag All) hit people
		Assert.Empty(UnityHost.Exceptions);
	}

	[Fact]
	public void Npc_Damage_LessItsDef_DiesAndLeavesTheList()
	{
		UnitNpc npc = null;
		Play(new Vector3(3f, 0f, 0f), root => npc = Scenes.Npc(root, new Vector3(1f, 0f, 0f), false));
		// Hp 20 and def 4: a hit of 10 takes 6.
		npc.SetArmorStat(0, new float[] { 20, 4, 0 });
		mgr.NpcDamage(EnumList.NPCTYPE.Human, 0, 10, EnumList.DIR.Left);
		Assert.Equal(20, npc.CurrentHp);                                  // not yet active: no damage

		mgr.OnIngameEvent(npc.gameObject, Scenes.Events(EnumList.EVENTLIST.NpcOn), 0);
		UnityHost.RunSeconds(0.2f);
		mgr.NpcDamage(EnumList.NPCTYPE.Human, 0, 10, EnumList.DIR.Left);
		// 20 - 6 = 14.
		Assert.Equal(14, npc.CurrentHp);
		// 30 less its def of 4 is more than the 14 left, so the npc dies.
		mgr.NpcDamage(EnumList.NPCTYPE.Human, 0, 30, EnumList.DIR.Left);
		Assert.Equal(EnumList.UNITACTION.death, npc.MainState);
		UnityHost.RunSeconds(2f);
		Assert.False(npc.gameObject.activeSelf);
		// A dead npc leaves the human count.
		Assert.Equal(0, mgr.GetNpcCount(EnumList.NPCTYPE.Human));
		Assert.Empty(UnityHost.Exceptions);
	}

	// ---- job 6: the weapon test on the dummy ---------------------------------------------------

	[Fact]
	public void WeaponTest_TheDummyShootsTheDummyZombie_AndHammersIt()
	{
		StartMenu();
		// The menu's upgrade button opens the screen that holds the dummy.
		UnityEngine.Object.FindObjectOfType<Menu>().btn_Upgread();
		UnityHost.RunFrames(2);
		up_Dummy dummy = UnityEngine.Object.FindObjectOfType<up_Dummy>();

		// Item 0, type 0: a gun.
		dummy.SetPlayerItem(0, 0);
		dummy.SetType(0, 0);
		DummyZombie target = dummy.sc_DummyZombie[0];
		Assert.True(target.gameObject.activeSelf);
		Assert.Equal(EnumList.DIR.Right, dummy.sc_DummyPlayer.Dir);         // turned to the zombie
		UnityHost.RunSeconds(1f);
		ui_IngameBulletCount count = UnityEngine.Object.FindObjectOfType<up_Manager>().sc_IconList.sc_BulletCount;
		// Fewer than 100 bullets left after 1 s means it fired.
		Assert.True(int.Parse(count.Label_CurrentCount.text) < 100);
		Assert.Equal("100", count.Label_TotalCount.text);
		Assert.Equal(999999, target.CurrentHp);                           // the dummy zombie never dies

		// Item 3, type 0: the hammer.
		dummy.SetPlayerItem(3, 0);
		dummy.SetType(3, 0);
		UnityHost.RunSeconds(1.5f);
		Assert.Equal(EnumList.UNITACTION.damageMove, dummy.sc_DummyZombie[0].MainState);   // hit by the hammer
		Assert.Empty(UnityHost.Exceptions);
	}
}
