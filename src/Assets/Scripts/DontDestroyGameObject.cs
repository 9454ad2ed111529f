/*
 * Keeps its GameObject alive across scene loads from its first Start call on.
 */
using System;
using UnityEngine;

public class DontDestroyGameObject : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
