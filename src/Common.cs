/*
 * Static helpers: one turns off mouse and touch on every camera that carries a UICamera, and two
 * forward analytics paths and achievement names to PluginScript.Instance, doing nothing when there
 * is no instance.
 */
using UnityEngine;

public class Common : MonoBehaviour
{
    /// <summary>
    /// Disables mouse and touch input on all UI cameras
    /// </summary>
    public static void DisableCameras()
    {
        foreach (var cam in Camera.allCameras)
        {
            UICamera uiCam = cam.gameObject.GetComponent<UICamera>();
            if (uiCam == null)
            {
                continue;
            }
            uiCam.useMouse = false;
            uiCam.useTouch = false;
        }
    }

    public static void track(string url)
    {
        if (PluginScript.Instance != null)
        {
            // Every tracked path gets the same prefix, so track("/menu") sends
            // "/YAR_version_1/menu".
            PluginScript.Instance.track("/YAR_version_1" + url);
        }
    }

    public static void achievement(string name)
    {
        if (PluginScript.Instance != null)
        {
            PluginScript.Instance.submitAchievement(name);
            track("/achievment/" + name);
        }
    }
}
