/*
 * Static helpers that blend control points by chaining linear interpolations at parameter _time.
 * Each result nests GetLerp calls, so _time 0 returns the first point passed and _time 1 returns
 * the last.
 */
using UnityEngine;

public class Mj_BezierCurve : MonoBehaviour {

	/// <summary>
	/// Unclamped blend: _time 0.25 from (0,0,0) to (4,0,0) gives (1,0,0), and values outside 0..1
	/// extrapolate.
	/// </summary>
	static Vector3 GetLerp(Vector3 _pos0, Vector3 _pos1, float _time){
		return (1.0f - _time) * _pos0 + _time * _pos1;
	}


	// 2차원 베지어( 3개짜리 점 ):시작점, 중간점, 끝점
	public static Vector3 StartBezier( Vector3 _pos0, Vector3 _pos0_1, Vector3 _pos1, float _time ){
		var pos01 = GetLerp(_pos0, _pos0_1, _time);
		return GetLerp(pos01, _pos1, _time);
	}

	/// <summary>
	/// Blends _pos1 toward _pos1_1 first, then moves from _pos0 toward that moving point.
	/// </summary>
	public static Vector3 EndBezier( Vector3 _pos0, Vector3 _pos1, Vector3 _pos1_1, float _time ){
		var pos12 = GetLerp(_pos1, _pos1_1, _time);
		return GetLerp(_pos0, pos12, _time);
	}

	// 3차원 베지어( 4개짜리 점 ):시작점, 첫번째중간점, 두번째중간점, 끝점
	public static Vector3 BezierCurve( Vector3 _pos0, Vector3 _pos0_1, Vector3 _pos1, Vector3 _pos1_1, float _time ){
		// Three first-level lerps feed two second-level ones and a final one; with x values
		// 0,0,4,4 at _time 0.5 this gives 0,2,4, then 1 and 3, then 2.
		var pos01 = GetLerp(_pos0, _pos0_1, _time);
		var posMid = GetLerp(_pos0_1, _pos1, _time);
		var pos12 = GetLerp(_pos1, _pos1_1, _time);
		return GetLerp(GetLerp(pos01, posMid, _time), GetLerp(posMid, pos12, _time), _time);
	}
}
