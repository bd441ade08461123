using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Selecteur graphique basé sur des string
/// </summary>
public class textSelector : MonoBehaviour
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
    /// Label controlé
    /// </summary>
    public UILabel label;

    /// <summary>
    /// Image controlé
    /// </summary>
    public UISprite sprite;

    /// <summary>
    /// Dialogue de saisie de valeur possible
    /// </summary>
    public dialogScript dialogEdit;

    /// <summary>
    /// Description de l'objet
    /// </summary>
    public UILabel description;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// a l'activation
    /// </summary>
    void OnEnable()
    {
        // A missing key reads as 0, so the first entry is the default.
        index = PlayerPrefs.GetInt(prefKey + "_index");
        check();
    }

    /// <summary>
    /// Verifie que tout est correct
    /// </summary>
    private void check()
    {
        if (index < 0)
        {
            index = 0;
        }
        if (index >= pictures.Count)
        {
            index = pictures.Count - 1;
        }
        // Here picture is a key into TextManager.translate, not a sprite name.
        label.text = TextManager.translate[pictures[index].picture];
        // Notification goes out before the arrows update. valeur wins over valeurString if it is
        // set.
        object ret = (pictures[index].valeur == null) ? (object)pictures[index].valeurString : pictures[index].valeur;
        onChangeTarget.SendMessageUpwards(functionName, ret);

        // activation des selecteurs
        UISprite g = left.GetComponentInChildren<UISprite>();
        // The arrows depend only on position in the list, not on pictures.
        g.alpha = (index != 0) ? 1f : 0;
        UISprite d = right.GetComponentInChildren<UISprite>();
        d.alpha = (index != pictures.Count - 1) ? 1f : 0;

        PlayerPrefs.SetInt(prefKey + "_index", index);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// Permet de crer une nouvelle valeur dans le selecteur
    /// </summary>
    /// <param name="valeurInt">Valeur int.</param>
    public void insert(int valeurInt)
    {
        Selectors s = new Selectors();
        // The number's decimal text serves as both key and value, e.g. 12 gives "12".
        s.picture = string.Empty + valeurInt;
        s.valeurString = string.Empty + valeurInt;
        pictures.Add(s);
        // The new entry goes at the end and becomes the selection. Only the index reaches
        // PlayerPrefs, not the entry.
        index = pictures.Count - 1;
        check();
    }

    /// <summary>
    /// Futur boutton gauche
    /// </summary>
    public void OnLeft()
    {
        if (index != 0)
        {
            index--;
        }
        check();
    }

    /// <summary>
    /// Futur boutton droit
    /// </summary>
    public void OnRight()
    {
        if (index < pictures.Count - 1)
        {
            index++;
        }
        check();
    }

    /// <summary>
    /// Ajoute dynamiquement une valeur entière dans le selecteur en la proposant en edition.
    /// </summary>
    public void addValue()
    {
        int valeur;
        // Only a label that parses as an integer opens the dialog. Otherwise nothing happens.
        if (int.TryParse(label.text, out valeur))
        {
            dialogEdit.titre.text = description.text;
            dialogEdit.valeurInt = valeur;
            dialogEdit.selector = this;
            dialogEdit.gameObject.SetActive(true);
        }
    }
}
