// NGUI replacement: NGUITools' sound and activation helpers, and RealTime (time that ignores timeScale).
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSound;
	static AudioSource mBgm;

	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioSource source = GetSource(ref mSound, "NGUI Sound");
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	// the game's addition to NGUITools: one looping music source; volume 0 mutes it
	public static AudioSource PlayBgm(AudioClip clip, float volume, float pitch)
	{
		AudioSource source = GetSource(ref mBgm, "NGUI Bgm");
		if (source.clip != clip || !source.isPlaying)
		{
			source.clip = clip;
			source.loop = true;
			source.Play();
		}
		source.volume = volume;
		source.pitch = pitch;
		return source;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	static AudioSource GetSource(ref AudioSource source, string name)
	{
		if (source == null)
		{
			GameObject go = new GameObject(name);
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
		}
		return source;
	}
}

public class RealTime : MonoBehaviour
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
