/*
 * Runs the statistics screen. Choosing a difficulty sets StatPart's static difficulty, which makes
 * every daily bar reload, and fills the all-time win, loss and draw totals with percentages.
 * Deleting is confirmed through the delgame panel. It then clears StatPart and the rating manager,
 * re-runs the child rating display's OnEnable and reapplies the chosen difficulty.
 */
using UnityEngine;

public class StatsScript : MonoBehaviour
{

	public GameObject totalContainer;

	public UILabel totalScoreWin;

	public UILabel totalScoreLost;
	
	public UILabel totalScoreDraw;
	
	public UILabel totalScoreWinPercent;
	
	public UILabel totalScoreLostPercent;
	
	public UILabel totalScoreDrawPercent;
	
	/// <summary>
	/// Keeps the last difficulty string so OnDelete can refresh the totals.
	/// </summary>
	string difficulty;
	
	public GameObject delgame;
	
	void Start ()
	{

	}

	void Update ()
	{
		// Escape closes the delete confirmation when it is open; otherwise it returns to the home
		// scene.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(delgame.activeSelf)
				OnCancelDelete();
			else
				LoadSceneScript.LoadLevel("home");
				
		}
	}

	public void onChangeDifficulty (object o)
	{
		string s = (string)o;
		difficulty = s;
		// int.Parse throws on text that is not a number.
		int level = int.Parse (s);
		
		StatPart.difficulty = level;
		int n = StatPart.nbgames ();
		int value = StatPart.nbwon ();
		int nbDraw = StatPart.nbdraw ();
		
		// Losses are derived: games started minus wins minus draws.
		int nb= n - value - nbDraw;
		Debug.Log ("nbgames=" + n + " won=" + value);
		if (n == 0) {
			totalContainer.SetActive (false);
		} else {
			totalContainer.SetActive (true);
			totalScoreWin.text = "" + value;
			totalScoreLost.text = "" + nb;
			totalScoreDraw.text = "" + nbDraw;
			// Percentages are truncated. For example, 3 wins out of 7 games show 42%.
			totalScoreWinPercent.text = "" + value * 100 / n + "%";
			totalScoreLostPercent.text = "" + nb * 100 / n + "%";
			totalScoreDrawPercent.text = "" + nbDraw * 100 / n + "%";
		}
	}

	public void onBackButton ()
	{
		LoadSceneScript.LoadLevel ("home");
	}
	
	public void OnDelete()
	{
		StatPart.reset ();
		eloManager.reset ();
		
		eloManager eloManager_ = GetComponentInChildren<eloManager> ();
		eloManager_.SendMessage("OnEnable");
		
		onChangeDifficulty(difficulty);
		
		
		delgame.SetActive(false);
	}

	public void OnCancelDelete()
	{
		delgame.SetActive(false);
	}
	
	public void onReset()
	{
		delgame.SetActive(true);
	}
}
