/*
 * Keeps one pooled light for each enable cycle of this object: enabling fetches a light from the
 * pool at the attach point, and disabling hides that light and lets it go.
 */
using UnityEngine;

public class IngameLightFx : MonoBehaviour
{
    private string[] SpawnLightName =
    {
        "fx_Light_0", "fx_Light_1", "fx_Light_2", "fx_Light_3"
    };

    public int LightNum;
    public Transform tm_AttachPoint;
    private GameObject go_SpawnLight;
    //Attach Light.

    void OnEnable()
    {
        // If a light is still held from before, it is hidden first so that two lights are never
        // left showing.
        if( go_SpawnLight != null )
        {
            go_SpawnLight.gameObject.SetActive( false );
        }

        // LightNum picks the pool name and must be 0 to 3, or the array index throws.
        go_SpawnLight = PoolManager.Instance.Show_ObjectPool_Go(SpawnLightName[LightNum], tm_AttachPoint.position);
    }

    void OnDisable()
    {
        if( go_SpawnLight != null )
        {
            go_SpawnLight.gameObject.SetActive( false );
            go_SpawnLight = null;
        }
    }
}
