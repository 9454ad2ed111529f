/*
 * Merges the meshes of this object's direct children into one new child that draws with a single
 * material. When no material is assigned, one is picked by a substring of the object's name. In
 * edit mode only the material lookup runs; the merge runs once when play starts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapCombine : MonoBehaviour {

	public Material Mtl;

	void Start () {
		if (Application.isPlaying) {
			if (Mtl == null)
				TypeCheck ();
		    	CreateCombineMesh ();
		}
	}
	void OnEnable(){
		if (!Application.isPlaying)
			TypeCheck ();
	}
	/// <summary>
	/// The tests run in order, so a name containing both Obj and Wall gets the Obj material, and a
	/// name with no match leaves Mtl unchanged.
	/// </summary>
	private void TypeCheck(){
		if (gameObject.name.Contains ("Obj")) {
			Mtl = Resources.Load ("FBX/Materials/Color_bg_Obj")as Material;
		} else if (gameObject.name.Contains ("Wall")) {
			Mtl = Resources.Load ("FBX/Materials/Color_bg_Wall")as Material;
		} else if (gameObject.name.Contains ("Back")) {
			Mtl = Resources.Load ("FBX/Materials/Color_bg_Back")as Material;
		}
	}

    public void CreateCombineMesh() {
        int i = 0;
        int childCount = transform.childCount;
        CombineInstance[] combine = new CombineInstance[childCount];
        while (i < childCount) {
            combine[i] = new CombineInstance();
            MeshFilter mf = transform.GetChild(i).GetComponent<MeshFilter>();
            if (mf != null) {
                combine[i].mesh = mf.sharedMesh;
                // Child world matrices put the vertices in world space, and the new object sits at
                // the origin, so the merged mesh lines up with the originals.
                combine[i].transform = transform.GetChild(i).localToWorldMatrix;
            }
            i++;
        }
        GameObject go = new GameObject();
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        go.GetComponent<MeshRenderer>().material = Mtl;
        combine = System.Array.FindAll(combine, _c => _c.mesh != null);
        go.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);

        // Destroy is deferred to the end of the frame, so child indices stay valid through this
        // loop.
        for (i = 0; i < childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<MeshFilter>() != null)
                DestroyObject(transform.GetChild(i).gameObject);
        }

        // Setting the parent keeps world placement, and doing it after the loop keeps the new
        // child out of the indexed range.
        go.transform.parent = this.transform;
    }

}
