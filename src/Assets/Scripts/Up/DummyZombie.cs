/*
 * Serves as a training target that cannot die: it starts with a huge Hp, and each hit shows the
 * damage number and hurt animation, then restores full health and resets the rotation.
 */
using UnityEngine;

public class DummyZombie : UnitZombie {
	public up_Manager sc_up_Manager = null;

	void OnEnable()
	{
		Hp = 999999;
		CurrentHp = Hp;
	}

	void Start()
	{
		Tm_StunPos = Info.GetFindTm("tm_StumPos", Tm);
	}
	
	public override void Damage(float _targetX, int _damage, float _stopDelay)
	{
		ui_HpUpdate();
		sc_up_Manager.ShowIconDamage(new Vector3(transform.position.x, transform.position.y + (Size.y * 0.7f), transform.position.z), _damage);
		sc_UnitAnimation.Play (EnumList.ANIMATIONLIST.damage);
		CurrentHp = Hp;
		transform.rotation = Quaternion.identity;
	}
}
