/*
 * Marks a spot that spawns a numbered zombie from the pool when it is enabled during play, and can
 * attach a star to that zombie. In edit mode it only sets its text label to its number. During
 * play it skips spawning while its previous zombie is still active. It spawns only when the player
 * is near enough in blocks, and attaches a star only if it has a Star component whose star the
 * manager does not report as set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ZombiePoint : MonoBehaviour
{
    public int ZombieNum;

    public Transform tm_SpawnPoint;

    public TextMesh Text;
    bool Spawn;
    int StarNum;

    GameObject go_ChildZombie;

    bool bShowStar = true;

    void EditorMode()
    {
        Text.text = "Z - " + ZombieNum;
    }

    void OnEnable()
    {
        if (Application.isPlaying)
        {
            if (Manager.Instance.isGamePlay() == false)
                return;

            if (go_ChildZombie == null || go_ChildZombie.activeSelf == false)
            {
                Star_Check();
                ZombieSpawn();
            }
        }
        else
        {
            EditorMode();
        }
    }

    void ZombieSpawn()
    {
        int playerBlockNum = Manager.Instance.GetPlayerBlockNum();
        // Blocks are 8 units wide. For example, at x = 40 the point is block 5, so it spawns once
        // the player's block is above 3.
        int blockNum = (int)(transform.position.x * 0.125f);

        if (blockNum - 2 < playerBlockNum)
        {
            Vector3 SpawnPos = tm_SpawnPoint.position;

            string name = "Zombie_";
            // Pads the number to three digits, for example 7 becomes "Zombie_007" and 42 becomes
            // "Zombie_042".
            if (ZombieNum < 10)
                name += "00" + ZombieNum;
            else if (ZombieNum < 100)
                name += "0" + ZombieNum;
            else
                name += ZombieNum;

            go_ChildZombie = PoolManager.Instance.Show_ObjectPool_Go(name, SpawnPos);

            Star_Check();

            // 별
            if (bShowStar == true)
            {
                GameObject objStar;
                objStar = Instantiate(PoolManager.Instance.go_SpawnStar, transform.position, Quaternion.identity);
                objStar.GetComponent<Star>().OnFollow(StarNum, go_ChildZombie);
                go_ChildZombie.GetComponent<UnitZombie>().go_Star = objStar;
                bShowStar = false;
            }

            Spawn = true;
        }
    }

    void Star_Check()
    {
        Star sc = GetComponent<Star>();

        if (sc != null)
        {
            StarNum = sc.StarNum;
            // When the manager reports this star number as set for the stage, no star is shown.
            if (Manager.Instance.GetStageTmpStar(StarNum) == true)
            {
                bShowStar = false;
            }
            else
            {
                bShowStar = true;
            }
        }
        else
        {
            bShowStar = false;
        }
    }
}
