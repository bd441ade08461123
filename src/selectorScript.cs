using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One selector entry. When notifying, valeur wins over valeurString if it is set.
/// </summary>
[System.Serializable]
public class Selectors
{
    public string picture;
    public Object valeur;
    public string valeurString;
}

public class selectorScript : MonoBehaviour
{
    /// <summary>
    /// Objet notifié si changement de valeur (parent au besoin)
    /// </summary>
	public GameObject onChangeTarget;

    /// <summary>
    /// Methode notifiée lors de changement de valeur
    /// </summary>
	public string functionName;

    /// <summary>
    /// Gauche
    /// </summary>
    public GameObject left;

    /// <summary>
    /// Droie
    /// </summary>
    public GameObject right;

    /// <summary>
    /// Liste des valeurs possible
    /// </summary>
    public List<Selectors> pictures;

    /// <summary>
    /// index de la selection courrante
    /// </summary>
    public int index;

    /// <summary>
    /// Clé de sauvegarde in preferences
    /// </summary>
    public string prefKey;

    /// <summary>
    /// Image controlé
    /// </summary>
    public UISprite sprite;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // A missing key reads as 0, so the first entry is the default.
        index = PlayerPrefs.GetInt(prefKey + "_index");
        check();
    }

    /// <summary>
    /// Verifie la selection
    /// </summary>
    /// <returns>Toujours <c>false</c>.</returns>
    public bool check()
    {
        // Clamps index into 0..Count-1. An entry without a picture sends the selection back to 0.
        if (index < 0)
        {
            index = 0;
        }
        if (index >= pictures.Count)
        {
            index = pictures.Count - 1;
        }
        if (pictures[index].picture == null)
        {
            index = 0;
        }
        // 1er cas. activation des selecteurs
        UISprite g = left.GetComponentInChildren<UISprite>();
        // An arrow is visible only when a neighbouring entry exists and has a picture. It is
        // hidden by alpha only.
        g.alpha = (index != 0 && pictures[index - 1].picture != null) ? 1f : 0;
        UISprite d = right.GetComponentInChildren<UISprite>();
        d.alpha = (index != pictures.Count - 1 && pictures[index + 1].picture != null) ? 1f : 0;

        // 2e cas: changement de la sprite
        sprite.spriteName = pictures[index].picture;

        // 3e cas: NFF a l'appli
        object ret = (pictures[index].valeur == null) ? (object)pictures[index].valeurString : pictures[index].valeur;
        // SendMessageUpwards reaches onChangeTarget and its parents. It fires on every check,
        // including OnEnable and presses at an end that change nothing.
        onChangeTarget.SendMessageUpwards(functionName, ret);

        // Saved on every check, so the next OnEnable restores this entry.
        PlayerPrefs.SetInt(prefKey + "_index", index);
        PlayerPrefs.Save();
        return false;
    }

    /// <summary>
    /// Pair action de gauche
    /// </summary>
    public void OnLeft()
    {
        // At the first entry index stays put, but check still runs and notifies again.
        if (index != 0)
        {
            index--;
        }
        check();
    }

    /// <summary>
    /// Pair action de droite
    /// </summary>
    public void OnRight()
    {
        // At the last entry index stays put, but check still runs and notifies again.
        if (index < pictures.Count - 1)
        {
            index++;
        }
        check();
    }
}
