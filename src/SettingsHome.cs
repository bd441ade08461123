/*
 * Slides a settings panel in from the left when enabled and out again on hide, after which Update
 * deactivates the object. While the panel is open, the other UI camera's event mask is cleared so
 * it ignores input. hide restores the saved mask.
 */
using UnityEngine;

public class SettingsHome : MonoBehaviour
{
    const float tweenTime = 0.4f;

    public UICamera toDisable;
    public GameObject loadGame;
    /// <summary>
    /// Holds the other camera's mask from OnEnable until hide puts it back.
    /// </summary>
    int masque;
    public TweenPosition tween;
    bool toDisable_ = false;

    void OnEnable()
    {
        if (toDisable != null)
        {
            masque = toDisable.eventReceiverMask.value;
            toDisable.eventReceiverMask = 0;
        }
        if (tween != null)
        {
            float pixelSizeAdjustment;
            // Converts the screen width into UI units. For example, activeHeight 640 on a
            // 1920x1080 screen gives 640/1080 × 1920 ≈ 1137.8, which rounds up to 1138.
            pixelSizeAdjustment = (float)UIRoot.list[0].activeHeight / (float)Screen.height;
            float newSizeY = Screen.width * pixelSizeAdjustment;
            newSizeY = Mathf.Ceil(newSizeY);

            // Places the panel one full screen width to the left, off screen, before tweening it
            // to zero.
            tween.gameObject.transform.localPosition = newSizeY * Vector3.left;

            TweenPosition.Begin(tween.gameObject, tweenTime, Vector3.zero);

            toDisable_ = false;
        }
    }

    public void hide()
    {
        if (toDisable != null)
        {
            toDisable.eventReceiverMask = masque;
        }
        // Marks that the next finished tween should deactivate the panel.
        toDisable_ = true;
        if (tween != null)
        {
            float pixelSizeAdjustment;
            pixelSizeAdjustment = (float)UIRoot.list[0].activeHeight / (float)Screen.height;
            float newSizeY = Screen.width * pixelSizeAdjustment;
            newSizeY = Mathf.Ceil(newSizeY);

            TweenPosition.Begin(tween.gameObject, tweenTime, newSizeY * Vector3.left);
        }
    }

    void Update()
    {
        // The tween disables itself when it ends, so this waits for the slide-out to finish.
        if (tween != null && !tween.enabled && toDisable_)
        {
            gameObject.SetActive(false);
        }
    }
}
