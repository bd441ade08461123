using UnityEngine;

public class nocollidewhenmove : MonoBehaviour
{
    private UIDraggablePanel bc;
    public GameObject g;
    private Vector3 exp;

    // Use this for initialization
    void Start ()
    {
        bc = GetComponent<UIDraggablePanel>();
    }
    
    // Update is called once per frame
    void Update ()
    {
        // Panel dragging is off on any frame where g moved since the last frame. It comes back
        // once g holds still.
        if (exp != g.transform.position)
        {
            bc.enabled = false;
            // exp starts at the origin, so the first frame counts as movement unless g is there.
            exp = g.transform.position;
        }
        else
        {
            bc.enabled = true;
        }
    }
}
