/*
 * Runs one player's panel: name, score, chess-style clock, highlight and a grid of captured
 * pieces. The rules start the clock with ToPlay and charge the elapsed time with justPlayed, which
 * also adds the optional increment. OtherToPlay shows the stored remaining time. pauseTimer and
 * continueTimer move remaining forward by the paused duration. The static initialTime and
 * timeAddon come from the home screen, where -1 means off.
 */
using UnityEngine;

using System.Collections.Generic;

public class PlayerScript : MonoBehaviour {
	public UILabel label;
	public UILabel score;
	public Rules rules;
	public bool ai;
	public UILabel name;
	public GameObject bound;

	public static int initialTime = 300;

	public static int timeAddon = 5;

	public float remaining;
	public float timerStart;

	public float timerStartPause;

	public GameObject stack;

	public bool showTimer = true;
	
	public void showHideTimer() {
		label.gameObject.SetActive(showTimer);
	}

	public void Start() {

		// invoke the name right away and also after the ingame labels have been translated
		nameMe();

		remaining = PlayerScript.initialTime;
		label.text = "––:––";
		n = 0;
	}

	public void updateChrono() {
		// The shown time is remaining minus the time since timerStart.
		if (initialTime != -1) {
			var time = remaining;
			time -= UnityEngine.Time.time;
			time += timerStart;
			var t = (int)Mathf.Round(time);
			label.text = txtFormat.timerMinutes(t);
		}
	}
	
	
	private void nameMe()
	{
		name.text = (ai ? eloManager.aiName(Rules.difficulty) : TextManager.translate["Player"]);
	}

	int n;
	int es;
	
	void Update() {
		n++;
		
		// invoke the name right away and also after the ingame labels have been translated
		if (n == 15) {
			nameMe();
		}

		showHideTimer();

		// The check runs every fifth frame while the clock is started, enabled and not paused. For
		// example, remaining 300 with timerStart 10 and current time 70 shows 240. Below zero,
		// timeOver is called on each check until timerStart is cleared.
		if (n%5 == 0 && timerStart != 0f && initialTime != -1 && timerStartPause == 0) {

			var time = remaining;
			time -= UnityEngine.Time.time;
			time += timerStart;
			if (time < 0f) {
				time = 0f;
				rules.timeOver();
			}
			
			var t = (int)Mathf.Round(time);
			// es holds the last second shown, so the label is rewritten only when the value
			// changes.
			if (t != es) {
				label.text = txtFormat.timerMinutes(t);
				es = t;
			}
		}
	}

	public UISprite sprite;
	public UISprite bg;
	
	public void bgLightOn(){
		bg.color = Color.white;
	}

	public void bgLightOff() {
		bg.color = Color.gray;
	}

	public void EndGame() {
		bgLightOff();
	}

	public void scoreUpdate() {
		score.text = ""+rules.score(white);
	}

	public void ToPlay() {
		bgLightOn();
		timerStart = Time.time;
	}
	
	public void cancel() {
		timerStart = 0f;
	}
	
	public void OtherToPlay(){
		bgLightOff();
		if (PlayerScript.initialTime != -1) {
			label.text = txtFormat.timerMinutes(remaining);
		}
	}
	
	public bool white;

	public void justPlayed(){
		if (PlayerScript.timeAddon != -1) {
			// With an increment, the time used is charged and the bonus added. Remaining 240 with
			// 12 s used and a bonus of 5 gives 233.
			remaining += PlayerScript.timeAddon - UnityEngine.Time.time + timerStart;
			timerStart = 0f;
		} else {
			remaining -= UnityEngine.Time.time - timerStart;
			timerStart = 0f;
		}
	}
	
	public void ended() {
		timerStart = 0f;
	}

	public void pauseTimer() {
		if (timerStart != 0f && timerStartPause == 0F) {
			timerStartPause = Time.time;
		}
	}
	
	public void continueTimer() {
		if (timerStart != 0f && timerStartPause != 0F) {
			// The clock measures from timerStart, so adding the paused span to remaining cancels
			// the time spent paused.
			remaining += Time.time - timerStartPause;
			timerStartPause = 0f;
		}
	}
	
	public int nPieceCapturees;
	
	public List<PieceCapturee> pieces_capturees = new List<PieceCapturee>();


	public void place(PieceCapturee p){
		p.rules = rules;
		// Captured pieces fill five columns at x from -150 to -30, with rows 25 units apart going
		// down; nPieceCapturees/5 uses integer division. Piece 7 goes to x -90, y -45. Depth
		// equals the count, so later pieces draw on top.
		var x = (nPieceCapturees%5)-5;
		var y = -nPieceCapturees/5 - 0.8f;
		p.target = new Vector3(x * 30, (y) * 25, 0f);
		p.gameObject.GetComponent<UISprite>().depth = nPieceCapturees;
		nPieceCapturees++;
		pieces_capturees.Add(p);
	}
}
