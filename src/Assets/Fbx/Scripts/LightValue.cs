/*
 * Gives this renderer its own copy of a background material and feeds it a light flag, light size
 * and player position. The component also runs in the editor. There, Update rebuilds the copy if
 * it is missing and reapplies every value. In play mode, Update only pushes the player position
 * each frame, relying on OnEnable having already run Init.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightValue : MonoBehaviour {
    public bool Light;
    public Material BaseMtl;
    /// <summary>
    /// A per-object copy, so SetFloat calls do not change the shared BaseMtl.
    /// </summary>
    private Material InstantiateMtl;
    public float LightSizeX = 1f;
    public float LightSizeY = 1f;
    
    public Vector3 PlayerPos = Vector3.zero;
	void Start () {
	}
	void Update () {
        if (Application.isPlaying == true)
        {
            PlayerPos = Manager.Instance.GetPlayerPos();
            InstantiateMtl.SetFloat("_PosX", PlayerPos.x);
            // Update raises y by 0.5, while SetValue raises it by 1.
            InstantiateMtl.SetFloat("_PosY", PlayerPos.y + 0.5f);
        }
        else
        {
            if (BaseMtl == null || InstantiateMtl == null)
            {
                Init();
            }
            SetValue();
        }
	}
    public void LightUpdate()
    {
       
        
    }
    /// <summary>
    /// The getters build the materials on first use if Init has not yet run.
    /// </summary>
    public Material GetBaseMtl()
    {
        if (BaseMtl == null)
        {
            Init();
        }
        return BaseMtl;
    }

    public Material GetMtl()
    {
        if (InstantiateMtl == null)
        {
            Init();
        }
        return InstantiateMtl;
    }
    void OnEnable()
    {
        Init();
    }
    void Init()
    {
        Renderer rd = this.GetComponent<Renderer>();
        if (BaseMtl == null)
        {
            BaseMtl = Resources.Load("Fbx/Materials/Color_bg") as Material;
        }
        // The copy is created once and reused across later OnEnable calls.
        if (InstantiateMtl == null)
            InstantiateMtl = new Material(BaseMtl);
        rd.sharedMaterial = InstantiateMtl;
        rd.material = InstantiateMtl;
        SetValue();
    }
    void SetValue()
    {
        if (Light == true)
        {

            InstantiateMtl.SetInt("_Light", 1);
        }
        else
        {
            InstantiateMtl.SetInt("_Light", 0);
        }
        // Light size comes from Manager only in play mode; in the editor, the material keeps its
        // own values.
        if (Application.isPlaying == true)
        {
            InstantiateMtl.SetFloat("_LightSizeX", Manager.Instance.GetLightSizeX());
            InstantiateMtl.SetFloat("_LightSizeY", Manager.Instance.GetLightSizeY());
        }
        InstantiateMtl.SetFloat("_PosX", PlayerPos.x);
        InstantiateMtl.SetFloat("_PosY", PlayerPos.y + 1);

    }

}
