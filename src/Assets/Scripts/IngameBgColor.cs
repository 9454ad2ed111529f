/*
 * Gives the renderer its own copy of the base material and writes MainColor and FogColor into it.
 * Init clones BaseMtl once and assigns the copy to the renderer, and SetColor writes the colours
 * only while Set is on. The component also runs in the editor, where Update reapplies the colours
 * each frame so inspector edits show right away.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IngameBgColor : MonoBehaviour
{
	public bool Set;

	public Color MainColor;

	public Color FogColor;

	public Material BaseMtl;

	public float HDR = 1f;

	public info_StageColor info_ColorList;

	private Material InstantiateMtl;

	private void Start()
	{
		this.Init();
	}

	private void OnEnable()
	{
		this.Init();
	}

	public Material GetBaseMtl()
	{
		if (this.BaseMtl == null)
		{
			this.Init();
		}
		return this.BaseMtl;
	}

	public Material GetMtl()
	{
		if (this.InstantiateMtl == null)
		{
			this.Init();
		}
		return this.InstantiateMtl;
	}

	public void SetColor()
	{
		if (!this.Set)
		{
			return;
		}
		this.InstantiateMtl.SetColor("_Color", this.MainColor);
		this.InstantiateMtl.SetColor("_FogColor", this.FogColor);
	}

	private void Init()
	{
		Renderer component = base.GetComponent<Renderer>();
		if (this.BaseMtl == null)
		{
			// Taken only while BaseMtl is empty; after that Init keeps cloning from the same base
			// rather than from the copy it assigned.
			this.BaseMtl = component.sharedMaterial;
		}
		if (this.InstantiateMtl == null)
			this.InstantiateMtl = new Material(this.BaseMtl);
		component.sharedMaterial = this.InstantiateMtl;
		component.material = this.InstantiateMtl;
		this.SetColor();
	}

	private void Update()
	{
		if (Application.isPlaying)
		{
			// During play, colours change only through explicit SetColor calls.
			return;
		}
		this.SetColor();
	}

	private void OnDisable()
	{
	}
}
