/*
 * Holds the global mute flag and volume, and restores them from the "SpaceVolume" preference on
 * wake. Clips play either through a newly created audio object or through the manager's own
 * AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public bool _deletePlayerPrefs = false;
    public bool _muteStatus = false;

    public GameObject _audioObj;

    void Awake()
    {
        instance = this;

        if(_deletePlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }

        if (PlayerPrefs.HasKey("SpaceVolume"))
        {
            // Order matters here. The volume is set to 0 while still unmuted, because
            // SetGlobalVolume is ignored once _muteStatus is true. The unmuted branch clears the
            // flag first so that the 1 takes effect. Without the key, the volume and the
            // inspector's mute flag are left as they are.
            if(PlayerPrefs.GetInt("SpaceVolume") == 0)
            {
                SetGlobalVolume(0f);
                ToggleMute(true);
            }
            else
            {
                ToggleMute(false);
                SetGlobalVolume(1f);
            }
        }
    }

    public void SetGlobalVolume(float volume)
    {
        if(!_muteStatus)
        {
            AudioListener.volume = volume;
        }
    }

    public void ToggleMute(bool _mute)
    {
        _muteStatus = _mute;
    }

    public static void PlayClip(AudioClip _clip)
    {
        // Each call creates a new object parented to the manager.
        GameObject audioObj = Instantiate(instance._audioObj, Vector3.zero, Quaternion.identity, instance.transform);
        audioObj.GetComponent<AudioSource>().PlayOneShot(_clip);
    }

    public static void PlayOneShotClip(AudioClip _clip)
    {
        instance.GetComponent<AudioSource>().PlayOneShot(_clip);
    }

    /// <summary>
    /// After length seconds the volume drops to 0.15; when muted, no coroutine starts.
    /// </summary>
    public static void DeathVolumeControl(float length)
    {
        if (!instance._muteStatus)
        {
            instance.StartCoroutine(instance._DeathVolumeControl(length));
        }
    }

    IEnumerator _DeathVolumeControl(float length)
    {
        yield return new WaitForSeconds(length);
        instance.SetGlobalVolume(0.15f);
    }
}
