using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sorts children only in the editor; in play mode the component disables itself on enable and does
/// nothing.
/// </summary>
[ExecuteInEditMode]
public class TransformChildSort : MonoBehaviour 
{
	void OnEnable()
	{
		if(Application.isPlaying)
		{
			enabled=false;
			return ;
		}

		ChildSort(transform);
	}

	/// <summary>
	/// 자식 element들 정렬 이름 오름차순
	/// </summary>
	public static void ChildSort(Transform _tm)
	{	
		// 기존 오브젝트 이름 넣기
		List<string> nameList = new List<string>();

		int Num = _tm.childCount;
		for(int i=0;i<Num;i++)
		{
			nameList.Add(_tm.GetChild(i).name);
		}


		// 임시 오브젝트 생성
		GameObject tmpParent = new GameObject();
		tmpParent.name = "tmpSortTransform";
		tmpParent.transform.parent = _tm;
		TransformLocalReset(tmpParent.transform);

		// 기존의 자식들 임시부모에 옮김
		for(int i=0;i<Num;i++)
		{
			// Always takes index 0 because each reparent shifts the remaining children down.
			_tm.GetChild(0).parent = tmpParent.transform;
		}

		// 재정렬
		nameList.Sort();


		// 재정렬된 순서에 따라 다시 인덱스 재배열
		Num = tmpParent.transform.childCount;
		for(int i=0;i<Num;i++)
		{
			// Find returns the first match, so a name listed twice moves the next remaining child
			// with that name.
			if(tmpParent.transform.Find(nameList[i]) != null)
			{
				tmpParent.transform.Find(nameList[i]).parent = _tm;
			}
		}

		// 임시 부모 제거
		DestroyImmediate(tmpParent);
	}

	public static void TransformLocalReset(Transform _tm)
	{
		_tm.localPosition = Vector3.zero;
		_tm.localRotation = Quaternion.identity;
		_tm.localScale = Vector3.one;
	}
}
