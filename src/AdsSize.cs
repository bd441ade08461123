using UnityEngine;

public class AdsSize : MonoBehaviour {
	
	public GameObject audessus;
	
	public UICamera camera;
	
	public UICamera clipCamera;
	
	
	void Update () {
		float realHeightRatio;
		#if UNITY_ANDROID
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
			
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject wm = activity.Call<AndroidJavaObject>("getWindowManager");
			AndroidJavaObject display =  wm.Call<AndroidJavaObject>("getDefaultDisplay");
			display.Call("getMetrics", displayMetrics);
			float densite = displayMetrics.Get<float>("density");
			int height = displayMetrics.Get<int>("heightPixels");
			
			if(Utils.isTablet)
				realHeightRatio = 90.0f*densite/height;
			else
				realHeightRatio = 52.0f*densite/height;
		}
		else
			realHeightRatio = .1f;
		#else
		realHeightRatio = .1f;
		#endif
		Rect r = new Rect(0,realHeightRatio,1f, 1f-realHeightRatio);
		audessus.transform.position = camera.GetComponent<Camera>().ViewportToWorldPoint(new Vector2(.5f, realHeightRatio));
		clipCamera.GetComponent<Camera>().rect = r;	
		Destroy(this);
	}
}
