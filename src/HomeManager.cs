/*
 * Runs the home screen. Game services sign-in is tried automatically once. The one-player and
 * two-player choices either show a "what to do" panel, when saved games of that kind exist, or
 * open the matching settings panel directly. UI callbacks receive option values as strings and
 * write them into static settings on Rules, StatPart and PlayerScript, which later scenes read.
 * The twoPlayers field, set by SetOnePlayer or SetTwoPlayers, decides which settings panel
 * GotoInGame2 opens and whether onPlay clears the AI flags. Escape is routed through onBackButton,
 * which closes one open panel per press, and scene changes go through LoadSceneScript.
 */
using System;
using AndroidPlugin;

using UnityEngine;

public class HomeManager : MonoBehaviour {
    public GameObject whatToDo;
    public UILabel titleWhatToDo;
    public SettingsScript settingsOnePlayer;
    public SettingsScript settingsTwoPlayers;
    public SettingsHome settingsHome;
    public SettingsHome settingsSoundAbout;
    public dialogPlayServices playServices;
    public dialogContinue continuer;
    public GameObject aboutGameObject;
    public GameObject back;

    private bool twoPlayers;
	
	private int n;

	public void  OnClickGameCenter()
	{
        playServices.gameObject.SetActive(true);
    }
	
	// Use this for initialization
	public void Start () {
		// Auto sign-in is skipped when Core.IsAmazon() is true. The stored preference is written
		// after the first attempt whether or not sign-in succeeded, so later launches do not try
		// again.
		if(!Core.IsAmazon() && PlayerPrefs.GetInt("DontSignInAuto") != 1){
			if (!GameServices.isSignedIn()) {
                GameServices.signIn();
			}
			
			PlayerPrefs.SetInt("DontSignInAuto", 1);
		}
	}

    public void onPrivacPolicies() {
        PluginScript.Instance.OnPrivacy();
	}
    
    public void OnClickSettings() {
        settingsSoundAbout.gameObject.SetActive(true);
    }
    
	public void SetOnePlayer()
	{
		twoPlayers = false;
		// Zero saved games skips the choice panel and opens the settings panel at once.
		if (!(SavedGame.nai() == 0)) {
			whatToDo.gameObject.SetActive(true);
			titleWhatToDo.text = "One Player";
			// LoadingScript lists only saved games whose pvp flag equals this value, so the load
			// screen shows the mode just chosen.
			LoadingScript.twoPlayers = false;
			settingsHome.loadGame.SetActive((SavedGame.nai()==0)?false:true);
		} else {
			GotoInGame2();
		}
	}

	public void SetTwoPlayers()
	{
		twoPlayers = true;
		if (!(SavedGame.npvp() == 0)) {
			whatToDo.gameObject.SetActive(true);
			titleWhatToDo.text = "Two Players";
			LoadingScript.twoPlayers = true;
			settingsHome.loadGame.SetActive(!(SavedGame.npvp() == 0));
		} else {
			GotoInGame2();
		}
	}

	public void GotoInGame()
	{
		settingsHome.hide();
		// The tween sends "GotoInGame2" to this object when the hide animation ends, so the
		// settings panel appears only after the home panel is gone.
		settingsHome.tween.callWhenFinished = "GotoInGame2";
		settingsHome.tween.eventReceiver = gameObject;
	}

	public void GotoInGame2()
	{
		if (twoPlayers) settingsTwoPlayers.gameObject.SetActive(true);
		else settingsOnePlayer.gameObject.SetActive(true);
	}

	public void onChangeDifficulty(object o)
	{
		var s = (string) o;
		// int.Parse throws if the string is not numeric. The same level is mirrored into both
		// StatPart and Rules.
		int i = int.Parse(s);
		StatPart.difficulty = i;
		Rules.difficulty = i;
	}

	public void OnChangePlayAs(object o)
	{
		var s = (string) o;
		// Value 2 sets only playRandom and leaves both AI side flags as they were. Values other
		// than 0, 1 or 2 change nothing.
		switch (int.Parse(s)) {
			case 0:
				Rules.AIPlayBlack = true;
				Rules.AIPlayWhite = false;
				Rules.playRandom = false;
				break;
			case 1:
				Rules.AIPlayBlack = false;
				Rules.AIPlayWhite = true;
				Rules.playRandom = false;
				break;
			case 2:
				Rules.playRandom = true;
				break;
		}
	}

	public void onChangeGameTimer(object o)
	{
		var s = (string) o;
		// "Off" is stored as -1, which PlayerScript treats as no clock. Other values are minutes
		// converted to seconds, so "5" becomes 300.
		if (s.Equals ("Off")) {
			PlayerScript.initialTime = -1;
			return;
		}

		var i = int.Parse(s);
		PlayerScript.initialTime = i*60;
	}
	
	public void OnChangeTimerMoves(object o)
	{
		var s = (string) o;
		// The per-move increment is kept in seconds, with -1 meaning no increment.
		if (s.Equals ("Off")) {
			PlayerScript.timeAddon = -1;
			return;
		}

		var i = int.Parse(s);
		PlayerScript.timeAddon = i;
	}

	public void onPlay()
	{
		// Two-player games clear every AI flag, overriding whatever play-as option was picked
		// earlier.
		if (twoPlayers) {
			Rules.AIPlayBlack = false;
			Rules.AIPlayWhite = false;
			Rules.playRandom = false;
		}

		LoadSceneScript.LoadLevel("ingame");
	}

	public void onRules()
	{
		onPlay();
	}

	public void onBackButton()
	{
		Debug.Log("onback");
		// Escape does nothing while any of these panels is active and still tweening, so a second
		// press cannot cut into an animation. Otherwise exactly one open panel is closed, in this
		// fixed priority order.
		if((settingsOnePlayer.tween.enabled && settingsOnePlayer.gameObject.activeSelf) ||
		   (settingsTwoPlayers.tween.enabled && settingsTwoPlayers.gameObject.activeSelf)||
		   (settingsHome.tween.enabled && settingsHome.gameObject.activeSelf))
		{
			Debug.Log("various tweens enabled "+settingsOnePlayer.tween.enabled+" "+settingsTwoPlayers.tween.enabled + " " + settingsHome.tween.enabled);
			return;
		}
		else if(continuer.enabled && continuer.gameObject.activeSelf){
			Debug.Log("continuer enabled");
			continuer.hide_continue_last_game();
		}
		else if(aboutGameObject.gameObject.activeSelf){
			aboutGameObject.GetComponent<SettingsScript>().hide();
		}
		else if (settingsOnePlayer.gameObject.activeSelf)
		{
			Debug.Log("Settings 1 hide");

			settingsOnePlayer.hide();
			// When the hide finishes, SetOnePlayer runs again: with saves it reopens the choice
			// panel, and with none it goes through GotoInGame2 and reopens this same settings
			// panel.
			settingsOnePlayer.tween.callWhenFinished = "SetOnePlayer";
			settingsOnePlayer.tween.eventReceiver = gameObject;
		}
		else if (settingsTwoPlayers.gameObject.activeSelf)
		{
			Debug.Log("Settings 2 hide");

			settingsTwoPlayers.hide();
			settingsTwoPlayers.tween.callWhenFinished = "SetTwoPlayers";
			settingsTwoPlayers.tween.eventReceiver = gameObject;
		}
		else if(settingsHome.gameObject.activeSelf)
		{
			settingsHome.hide();
			Debug.Log("Settings home hide");
		}		
		else if(settingsSoundAbout.gameObject.activeSelf)
		{
			settingsSoundAbout.hide();
			Debug.Log("Settings About hide");
		}
		else if(back.gameObject.activeSelf)
		{
			// The back object serves as the exit prompt: Escape with nothing else open shows it,
			// and the next Escape hides it.
			back.gameObject.SetActive(false);
		}
		else if(playServices.gameObject.activeSelf)
		{
			playServices.hide();
		}
		else
		{
			back.gameObject.SetActive(true);
			Debug.Log("Show dialog");
		}
	}



	public void onAbout()
	{
		aboutGameObject.SetActive(true);
	}
    
	public void onClickStats(){
		LoadSceneScript.LoadLevel("stats");
	}

	public void appofday(){
		Debug.Log("APPOFDAY Clicked");
		AppOfTheDayU5.Instance.Clicked();
	}

	public void facebook(){
		Common.achievement("com.renrivan.game.Reversi2.Facebook");
		PluginScript.Instance.showMagmaFacebook();
	}

	public void share(){
		var appName = TextManager.translate["app_name"];
		// The translated template's %1s and %2s placeholders are replaced with the app name and
		// the share link. Title and subject use %1$s instead.
		var ss = TextManager.translate["I love playing %1s ! I highly recommend you download it : %2s"];
		ss = ss.Replace("%1s", appName);
		ss = ss.Replace("%2s", PluginScript.Instance.googlshare);
		
		Debug.Log(ss);
		var title = TextManager.translate["share_title"].Replace("%1$s", appName);
		var subject = TextManager.translate["share_subject"].Replace("%1$s", appName);
		PluginScript.Instance.share(ss, title, subject, PluginScript.Instance.googlshare);
		Common.achievement("com.renrivan.game.Reversi2.Share");
	}

	void OnShowSaved()
	{
		LoadSceneScript.LoadLevel("sceneLoadGame");
	}
    
    void Update () {
		// n counts frames, so tracking and the promo run only on the first frame.
		n++;
		if(n == 1)
		{
			Common.track("/Home");

			PluginScript.Instance.showPromo();
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			onBackButton();
		}
	}
    
    public void OnSound(GameObject g) {
		// The checkbox maps the volume to exactly 1 or 0, and NGUI's sound volume is set to match.
		AudioListener.volume = (g.GetComponent<UICheckbox>().isChecked?1:0);
		NGUITools.soundVolume = AudioListener.volume;
		Debug.Log("AudioListener.volume = " +  AudioListener.volume);
	}
}
