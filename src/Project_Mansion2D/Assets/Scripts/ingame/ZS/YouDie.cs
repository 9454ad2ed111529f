using UnityEngine;

namespace AssemblyCSharp
{
	// The death screen: Manager.YouDie shows it; after ShowBtnTime (real time) the game stops and the menu button shows.
	public class YouDie : MonoBehaviour
	{
		public GameObject go_btn_GoMenu;
		public float ShowBtnTime = 1f;
		float OpenTime = 0f;

		public void Show()
		{
			OpenTime = 0f;
			go_btn_GoMenu.SetActive(false);
			gameObject.SetActive(true);
		}

		void Update()
		{
			if(go_btn_GoMenu.activeSelf)
				return;

			OpenTime += RealTime.deltaTime;
			if(OpenTime > ShowBtnTime)
			{
				Manager.Instance.GameStop();
				go_btn_GoMenu.SetActive(true);
			}
		}

		public void btn_GoMenu()
		{
			Sound.Instance.Play(Sound.SOUNDMENU.Btn_Samll);
			Manager.Instance.SaveAddVideTime();
			gameObject.SetActive(false);
			Manager.Instance.btn_GoMenu();
		}
	}
}
