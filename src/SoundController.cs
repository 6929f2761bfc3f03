/*
 * Sets the crash speaker's volume, then plays it; the coroutine ends without waiting.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class SoundController : MonoBehaviour
{
    public AudioSource crash;

    public virtual IEnumerator Crash(float volume)
    {
        crash.volume = volume;
        crash.Play();
        yield break;
    }
}
