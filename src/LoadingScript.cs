/*
 * Builds the saved-games list one entry per frame. A template is instantiated for each saved game,
 * and only entries whose pvp flag matches twoPlayers are shown, stacked downward by their
 * background height. The selected entry lives in ReplayScript.exActif, which ReplayScript.selectMe
 * sets and OnDelete and OnLoadGame read. While the delete confirmation is open, the two cameras'
 * event masks are swapped so that only the dialog receives touches.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingScript : MonoBehaviour {

	public GameObject barre;
	public GameObject loadGameModele;
	public GameObject loadGameParent;
	public UICamera cameraLoadGame;
	
	Vector3 exV;
	private	int len;
	private	int i;
	List<ReplayScript> listReplay;
	public static bool twoPlayers;
	public bool toActiveTouch;
	private ReplayScript exloadgame;

	private bool fst = true;
	public UIScrollBar scrollBar;
	public UIDraggablePanel dragPannel;

	public GameObject delgame;
	public UICamera thisCam;
	public UICamera delCam;
	public int delCamMasq;
	public int thisCamMasq;
	
	void Start(){
		// delCam's mask is saved and then zeroed, so the confirmation dialog ignores input until
		// OnErase restores it.
		delCamMasq = ((int)delCam.eventReceiverMask);
		delCam.eventReceiverMask = (LayerMask)0;
		// Starting at -1 means the first Update increments to 0 and builds entry 0.
		i = -1;	
		exV = Vector3.zero;
		len = SavedGame.globalUid();
		listReplay = new List<ReplayScript>(len);
		delgame.SetActive(false);
	}
	
	void Update ()
	{
		// After i passes twice the entry count, a scroll value within 0.001 of either end is
		// snapped to that end and the panel is held within bounds. i keeps growing every frame, so
		// this check continues to run.
		if(i>len*2)
		{
			if(scrollBar.scrollValue<0.001)
			{
				scrollBar.scrollValue = 0f;
				dragPannel.RestrictWithinBounds(true);
			}
			else if(scrollBar.scrollValue>0.999)
			{
				scrollBar.scrollValue = 1f;
				dragPannel.RestrictWithinBounds(true);
			}
		}
		
		if(Input.GetKey(KeyCode.Escape))
			LoadSceneScript.LoadLevel("home");
		
		i++;
		if ( i < len ){
			GameObject goGood = Instantiate(loadGameModele) as GameObject;
			goGood.transform.parent = loadGameParent.transform;
			goGood.transform.localScale = Vector3.one;
			// The vertical position comes from exV, which starts at zero and drops by one
			// background height per visible entry.
			goGood.transform.localPosition = exV + goGood.transform.localPosition.x*Vector3.left;
			
			ReplayScript rs = goGood.GetComponent<ReplayScript>();
			rs.setCameras(cameraLoadGame);
			rs.index = i;
			rs.loadingScript = this;
			rs.computeMoves(new SavedGame(i));
			listReplay.Add(rs);
			rs.gameObject.SetActive(rs.game.pvp == twoPlayers);
			// Hidden entries leave exV unchanged, so they take no space. first is true only for
			// the first visible entry, and last is moved to each newer visible entry, so it ends
			// up on the final one.
			if(rs.game.pvp == twoPlayers)
			{
				exV = exV - new Vector3(0f, rs.background.transform.localScale.y, 0f);
				rs.first = fst;
				if(exloadgame != null)
				{
					exloadgame.last = false;
				}
				exloadgame = rs;
				rs.last = true;
				fst = false;
			}
		}
		
		if(toActiveTouch)
		{
			// Once a dialog has closed, the saved list-camera mask is reapplied on every frame.
			thisCam.eventReceiverMask = (LayerMask)thisCamMasq;
		}
	}
	public void OnCancelDelete()
	{
		delgame.SetActive(false);
		toActiveTouch = true;
		delCam.eventReceiverMask = (LayerMask)0;
		barre.SetActive(false);
	}
	
	public void OnDelete()
	{

		if(ReplayScript.exActif != null)
		{
			Debug.Log("OnDelete");
			ReplayScript.exActif.transform.parent = null;
			ReplayScript.exActif.gameObject.SetActive(false);
			SavedGame.delete(ReplayScript.exActif);
			// RemoveAt uses the entry's index as its list position. The loop below then renumbers
			// index and game.uid to 0..n-1 and restacks the visible entries from the top, so those
			// positions stay aligned after the deletion.
			listReplay.RemoveAt(ReplayScript.exActif.index);
			exV = Vector3.zero;
			int j = 0;
			foreach(var r in listReplay)
			{
				r.gameObject.transform.localPosition = new Vector3(r.gameObject.transform.localPosition.x,exV.y,r.gameObject.transform.localPosition.z);
				r.gameObject.SetActive(r.game.pvp == twoPlayers);
				r.index = j;
				r.game.uid = j;
				j++;
				if(r.game.pvp == twoPlayers)
					exV = exV - new Vector3(0f, r.background.transform.localScale.y, 0f);
			}
			Destroy(ReplayScript.exActif.gameObject);
			ReplayScript.exActif = null;
		}
		barre.SetActive(false);
		delgame.SetActive(false);
		toActiveTouch = true;
		delCam.eventReceiverMask = (LayerMask)0;
		
	}
	
	public void OnLoadGame()
	{
		if(ReplayScript.exActif != null)
		{
			// The selected SavedGame is handed to the game scene through Rules' static savedGame
			// field before the scene loads.
			Rules.savedGame = ReplayScript.exActif.game;
			LoadSceneScript.LoadLevel("ingame");
		}
		
	}
	
	public void gotoHome(){
		LoadSceneScript.LoadLevel("home");
	}

	public void OnErase()
	{
		delgame.SetActive(true);
		// Opening the dialog enables delCam with its saved mask, then saves and zeroes thisCam's
		// mask, so the list underneath stops taking touches.
		delCam.eventReceiverMask = (LayerMask)delCamMasq;
		thisCamMasq = (int)thisCam.eventReceiverMask;
		thisCam.eventReceiverMask = (LayerMask)0;
	}
}
