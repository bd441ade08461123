/*
 * Sets global volume from saved "OnSound": an unset key reads 0, and 0 or 1 give full volume,
 * while any other value mutes.
 */
using UnityEngine;

public class SoundPreference : MonoBehaviour
{
    void Start()
    {
        string key = "OnSound";
        int pref  = PlayerPrefs.GetInt(key) ;
        AudioListener.volume = pref==0?1f:(pref==1?1f:0f);
    }
}
