/*
 * Shakes a transform by moving its localPosition to random offsets whose radius fades linearly
 * from a start amplitude to zero over a duration. An OnCameraShake overload arms it by storing
 * amplitude, duration and optionally the target. run_CameraShake must then be called every frame;
 * the overloads without a Transform keep the target from an earlier call, so one must have been
 * set first. When the time runs out, the target's localPosition is set back to zero.
 */
using UnityEngine;

public class ObjectShake {

	private bool    bCameraShake		= false;		// bool 카메라 흔들기
	private float   fCameraShakeValue	= 0f;			// float 카메라 흔들기 정도
	/// <summary>
	/// Holds the total duration of the shake, used as the divisor for progress, not a timestamp.
	/// </summary>
	private float   fCameraShakeEndTime	= 0f;			// float 카메라 흔들기 종료시간
	private float   fCameraShakeCurrentTime = 0f;		// float 카메라 흔들기 현재시간
	private Transform tm_Shake;


	public void OnCameraShake(EnumList.CAMERASHAKE _power, bool _reStart ,Transform _tm)
	{
		tm_Shake = _tm;
		// Presets are small amplitudes; verystrong is the largest but lasts only 0.1 seconds, and
		// a power value not listed sets the target but starts nothing.
		switch(_power)
		{
			case EnumList.CAMERASHAKE.weak: OnCameraShake( 0.01f, 0.3f, _reStart ); break;
			case EnumList.CAMERASHAKE.middle: OnCameraShake(0.03f, 0.3f, _reStart ); break;
			case EnumList.CAMERASHAKE.strong: OnCameraShake( 0.06f, 0.5f, _reStart ); break;
			case EnumList.CAMERASHAKE.verystrong: OnCameraShake( 0.1f, 0.1f, _reStart ); break;
		}
	}

	public void OnCameraShake_UI(EnumList.CAMERASHAKE _power, bool _reStart ,Transform _tm)
	{
		tm_Shake = _tm;
		// UI presets use much larger amplitudes, from 2 to 20, for targets with larger local
		// units.
		switch(_power)
		{
			case EnumList.CAMERASHAKE.weak: OnCameraShake( 2f, 0.3f, _reStart ); break;
			case EnumList.CAMERASHAKE.middle: OnCameraShake(5f, 0.3f, _reStart ); break;
			case EnumList.CAMERASHAKE.strong: OnCameraShake( 10f, 0.5f, _reStart ); break;
			case EnumList.CAMERASHAKE.verystrong: OnCameraShake( 20f, 1f, _reStart ); break;
		}
	}

	public void OnCameraShake(float _value, float _time, bool _reStart)
	{
		// A running shake is left alone unless _reStart is set; then amplitude and duration are
		// overwritten and the countdown starts over.
		if(!_reStart && bCameraShake)
			return ;

		bCameraShake = true;
		fCameraShakeValue = _value;
		fCameraShakeEndTime = _time;
		fCameraShakeCurrentTime = _time;
	}
	public void OnCameraShake(float _value, float _time, bool _reStart ,Transform _tm)
	{
		tm_Shake = _tm;
		OnCameraShake(_value, _time, _reStart );
	}
	/// <summary>
	/// Never interrupts a running shake.
	/// </summary>
	public void OnCameraShake(float _value, float _time )
	{
		OnCameraShake(_value, _time, false );
	}

	public void run_CameraShake()
	{
		if (!bCameraShake)
			return;

		fCameraShakeCurrentTime -= RealTime.deltaTime;
		// t rises from 0 to 1: with 0.3 s duration and 0.15 s left, t is 0.5 and the radius is
		// half the start amplitude.
		var t = 1f - (fCameraShakeCurrentTime / fCameraShakeEndTime);
		var v = Mathf.Lerp ( fCameraShakeValue, 0, t );
		tm_Shake.localPosition = UnityEngine.Random.insideUnitSphere * v;

		// Stopping resets localPosition to zero, so the target is expected to rest at its parent's
		// origin.
		if (fCameraShakeCurrentTime < 0f) {
			bCameraShake = false;
			tm_Shake.localPosition = new Vector3(0, 0 ,0);
		}
	}
}
