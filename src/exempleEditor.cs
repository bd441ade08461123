/*
 * Every frame, in edit mode as well as play, sets this object's UISprite to a fixed sprite name
 * chosen by the spritekind value k.
 */
using UnityEngine;

[ExecuteInEditMode]
public class exempleEditor : MonoBehaviour
{
    public spritekind k;

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        UISprite us = GetComponent<UISprite>();
        // A value with no case below leaves the sprite name as it was.
        switch (k)
        {
            case spritekind.Toto:
                us.spriteName = "btn_piece_3D";
                break;
            case spritekind.Foo:
                us.spriteName = "btn_first_black";
                break;
            case spritekind.Bar:
                us.spriteName = "btn_app";
                break;
            case spritekind.Blah:
                us.spriteName = "btn_first_white";
                break;
        }
    }
}
