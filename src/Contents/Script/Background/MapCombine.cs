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
        int j = transform.childCount;
        CombineInstance[] m = new CombineInstance[j];
        while (i < j) {
            m[i] = new CombineInstance();
            MeshFilter mf = transform.GetChild(i).GetComponent<MeshFilter>();
            if (mf != null) {
                m[i].mesh = mf.sharedMesh;
                m[i].transform = transform.GetChild(i).localToWorldMatrix;
            }
            i++;
        }
        GameObject go = new GameObject();
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        go.GetComponent<MeshRenderer>().material = Mtl;
        m = System.Array.FindAll(m, _c => _c.mesh != null);
        go.GetComponent<MeshFilter>().mesh.CombineMeshes(m);

        for (i = 0; i < j; i++)
        {
            if (transform.GetChild(i).GetComponent<MeshFilter>() != null)
                DestroyObject(transform.GetChild(i).gameObject);
        }

        go.transform.parent = this.transform;
    }

}
