/*
 * At Awake, destroys its own GameObject unless the app runs on one of the two chosen platforms, or
 * when disableAmazon is set and the device reports Amazon.
 */
using UnityEngine;

public class EnableAndroid : MonoBehaviour
{
    public RuntimePlatform plateforme1;
    public RuntimePlatform plateforme2;
    public bool disableAmazon;

    void Awake()
    {
        if ((Application.platform != plateforme1 && Application.platform != plateforme2) ||
            (disableAmazon && AndroidPlugin.Core.IsAmazon()))
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
            return;
        }
    }
}
