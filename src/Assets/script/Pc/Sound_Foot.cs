/*
 * Plays Manager's current foot sound, but only when SoundActive is set and Manager reports that
 * gameplay is running.
 */
using UnityEngine;

public class Sound_Foot : MonoBehaviour {

    public bool SoundActive;

    public void OnSoundFoot()
    {
        if(!SoundActive)
            return;

        if(Manager.Instance.isGamePlay())
        {
            Sound.Instance.Play(Manager.Instance.GetFootSound());
        }
    }
}
