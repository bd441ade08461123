/*
 * LoadLevel stores the target scene name in a static field and loads it synchronously. Any
 * instance of this script asynchronously loads the stored name once, on its first Update, and that
 * name is "home" until LoadLevel changes it.
 */
using UnityEngine;

public class LoadSceneScript : MonoBehaviour {
	bool loaded;

    private static string loadLevel__="home";
    
	// Update is called once per frame
	void Update () {
		if (!loaded) {
			Application.LoadLevelAsync(loadLevel__);
		    loaded = true;
		}
	}

	public static void LoadLevel(string i) {
		loadLevel__ = i;
		Common.DisableCameras();
		Application.LoadLevel(loadLevel__);
	}
}
