/*
 * Runs on the first scene: writes a default save file for any that is missing, then loads base
 * info, inventory and stage stars into Manager. Each frame it then waits for Manager's object pool
 * to finish, and loads 1_Menu once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// scene 0_Loading: first-run saves, loaded into Manager before its Start saves, then 1_Menu once the pool is made
public class Loading : MonoBehaviour {
	void Awake ()
	{
		FileSaveLoad.CreateSaveDir ();
		InGameInfo sc_InGameInfo = Manager.Instance.sc_InGameInfo;
		// When there is no base info file, the default base info is written and both the music and
		// sound switches are saved as on.
		if (!FileSaveLoad.GetFileExists_ChrBaseInfo ())
		{
			sc_InGameInfo.Save_BaseInfo ();
			Sound.Instance.SaveBgmActive (true);
			Sound.Instance.SaveSoundActive (true);
		}
		if (!FileSaveLoad.GetFileExists_TutoInfo (0))
			FileSaveLoad.Save_TutoInfo (0, FileSaveLoad.GetSaveString (new int[10]));
		for (int chr = 0; chr < Info.ChrCount; ++chr)
		{
			// gun 0, armor 0 and hammer 0 owned (level 0); no second gun, no item
			if (!FileSaveLoad.GetFileExists_ItemInfo (chr))
				FileSaveLoad.Save_EquipInfo (chr, FileSaveLoad.GetSaveString (new int[] { 0, -1, 0, 0, -1 }));
			for (int type = 0; type < Info.InvenTypeCount; ++type)
				for (int n = 0; n < Info.GetInvenItemCount (type); ++n)
					if (!FileSaveLoad.GetFileExists_Inventory (chr, type, n))
						FileSaveLoad.Save_Inventory (chr, type, n, FileSaveLoad.GetSaveString (new int[] { (n == 0 && type != 4) ? 0 : -1, 0, 0, 0, 0 }));
			for (int lv = 0; lv < Info.StageLvCount; ++lv)
				for (int block = 0; block < Info.StageBlockCount; ++block)
					if (!FileSaveLoad.GetFileExists_StageStar (chr, lv, block))
						FileSaveLoad.Save_StageStar (chr, lv, block, FileSaveLoad.GetSaveString (new int[10]));
		}
		// The loads run only after every default file has been written, so each read finds a file.
		Manager.Instance.Load_BaseInfo ();
		Manager.Instance.Load_Inventory ();
		Manager.Instance.Load_StageStar ();
	}

	void Update ()
	{
		if (!Manager.Instance.ObjectPoolCreateEnd ())
			return;
		// Disabling the component first stops later frames from requesting the scene load again.
		enabled = false;
		SceneManager.LoadScene ("1_Menu");
	}
}
