using UnityEngine;

public class LabelShadow : MonoBehaviour
{
    /// <summary>
    /// Textes similaires
    /// </summary>
    public UILabel label;

    // Label cible
    private UILabel t;

    // Texte de comparaison
    private string s = string.Empty;

    // Use this for initialization
    void Start ()
    {
        // The mirror target is this object's own label. The label field is the source.
        t = gameObject.GetComponent<UILabel>();
    }
    
    // Update is called once per frame
    void Update ()
    {
        string newText = label.text;
        // The text is copied only when it changes, so the target is not rewritten every frame.
        if (!s.Equals(newText))
        {
            s = newText;
            t.text = newText;
        }
    }
}
