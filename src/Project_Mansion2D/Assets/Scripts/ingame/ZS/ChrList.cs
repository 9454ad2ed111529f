using UnityEngine;

// The playable characters; Manager plays sc_UnitPlayerList[PlayerNum].
public class ChrList : MonoBehaviour {
	public UnitPlayer[] sc_UnitPlayerList = new UnitPlayer[0];

	// shows character _chrNum and hides the others (-1 hides them all)
	public void NoPlayChr_Hide(int _chrNum)
	{
		for(int i=0; i<sc_UnitPlayerList.Length; ++i)
		{
			sc_UnitPlayerList[i].gameObject.SetActive(i == _chrNum);
		}
	}

	public void ShowChr(int _chrNum, Vector3 _pos)
	{
		NoPlayChr_Hide(_chrNum);
		sc_UnitPlayerList[_chrNum].transform.position = _pos;
	}
}
