/*
 * Shows the icon for one item key above a target, turning on only the image whose index matches
 * the key.
 */
using UnityEngine;

public class Icon_ItemKey : MonoBehaviour
{
	public GameObject go_ImgRot;

	public GameObject[] go_ImgList;

	public FollowText sc_FollowText;

	public void Show(EnumList.TRIGGERITEMKEY _key, Transform _tm)
	{
		// The icon follows _tm at 0.7 units above it.
		this.sc_FollowText.SetTarget(_tm, 0.7f);
		base.gameObject.SetActive(true);
		this.go_ImgRot.SetActive(true);
		for (int i = 0; i < this.go_ImgList.Length; i++)
		{
			// A key outside the list leaves every image off.
			if (i == (int)_key)
			{
				this.go_ImgList[i].SetActive(true);
			}
			else
			{
				this.go_ImgList[i].SetActive(false);
			}
		}
	}
}
