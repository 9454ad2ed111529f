/*
 * Speech bubble that shows one of several images in an up or side frame, attaches to a target
 * through FollowText, and hides itself after 3 seconds. Every Show overload goes through Init,
 * which picks the image and frame, resets the timer and activates the object. The overload then
 * positions the bubble with the matching FollowText call.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour {

	public float ShowTime= 0f;
	public GameObject[] go_Img;// 말풍선 이미지 여러개
	public Transform[] tm_Dir; // 방향 세팅 왼쪽, 오른쪽 2가지 형태밖에 없을듯?
	public Transform tm_Img;
	public FollowText sc_FollowText;
	// Update is called once per frame
	void Update () 
	{
		// Uses scaled time; past 3 seconds it rewinds the timer and hides the bubble.
		ShowTime += Time.deltaTime;
		if (ShowTime > 3f) {
			ShowTime = 0f;
			gameObject.SetActive (false);
		}
	}

	public void Show(EnumList.DIR _dir, EnumList.TALK _talk, Transform _tm ,float _sizeY)
	{
		Init (_dir, _talk);
		sc_FollowText.SetTarget (_tm, _sizeY);

	}

	public void Show(EnumList.DIR _dir, EnumList.TALK _talk, Vector3 _pos)
	{
		Init (_dir, _talk);
		sc_FollowText.SetPos (_pos);
	}
	public void Show_Ui(EnumList.DIR _dir, EnumList.TALK _talk, Vector3 _pos)
	{
		Init (_dir, _talk);
		sc_FollowText.SetPos_Ui (_pos);

	}
	void Init( EnumList.DIR _dir, EnumList.TALK _talk )
	{
		// The TALK value indexes go_Img; a value outside the array leaves every image hidden.
		int img = ((int)_talk);
		for (int i = 0; i < go_Img.Length; i++) {
			if (i == img)
				go_Img [i].SetActive (true);
			else
				go_Img [i].SetActive (false);
		}

		// Only Up uses frame 0; every other direction uses frame 1, so tm_Dir needs at least two
		// entries.
		int dir = 0;
		if (_dir == EnumList.DIR.Up) {
			dir = 0;
		}
		else{
			dir = 1;
		}

		for (int i = 0; i < 2; i++) {
			if (i == dir)
				tm_Dir[i].gameObject.SetActive (true);
			else
				tm_Dir[i].gameObject.SetActive (false);
		}

		// Reparenting under the chosen frame and resetting the local transform gives the image
		// that frame's placement.
		tm_Img.parent = tm_Dir [dir];
		Info.TransformLocalReset (tm_Img);
		ShowTime = 0f;

		gameObject.SetActive (true);
	}
}
