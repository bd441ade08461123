/*
 * Runs a Reversi game in a Unity scene. Moves arrive through playCase, either directly, from
 * AIThread, or from replaying stored moves. Each move places a piece, flips the captured runs
 * through revAll, records a Move with the mask of flipped cells, rebuilds dataBoard and the
 * me/other bitboards in reset, and hands over the turn in justPlayed. Update runs a short setup
 * keyed on frame numbers, starts the AI on its turn and polls the background search. The static
 * AIPlayWhite/AIPlayBlack flags outlive scene reloads and steer the bitboard split, the AI trigger
 * and the end-game branches; moves are also written to PlayerPrefs so an unfinished game can be
 * replayed on the next start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.Threading;


/// <summary>
/// Implements Metrics through zero, dx, dy and boardScale, whose values supersizeme computes; every
/// piece gets this object as its metrics to place itself on the board.
/// </summary>
public class Rules : MonoBehaviour, Metrics {


    /// <summary>
    /// Difficulty picked in the settings but not yet in force; it only becomes difficulty when
    /// OnPlayNewDifficulty restarts the game.
    /// </summary>
    int new_difficulty;


    public void onChangeDifficulty(object o)
    {
        // The choice arrives as a string; int.Parse throws if it is not a whole number.
        string s = (string)o;
        int d = int.Parse(s);
        new_difficulty = d;
        
    }
    
    public void OnPlayNewDifficulty()
    {
        // The pending level goes into the static field before the reload, so the reloaded scene
        // reads it.
        difficulty = new_difficulty;
        OnNewGame();
    }


	public Sounds sounds;

    /// <summary>
    /// Static, like the AI flags and savedGame, so the value survives the scene reload done by
    /// OnNewGame.
    /// </summary>
    public static int difficulty;

	/// <summary>
	/// When set before the scene loads, checksavedGame replays it on the fifth frame and then
	/// clears it.
	/// </summary>
	public static SavedGame savedGame;

	/// <summary>
	/// Which colour the AI plays; both false means two human players. reset and addPawn use these
	/// flags to split pieces between me and other.
	/// </summary>
	public static bool AIPlayWhite;
	public static bool AIPlayBlack = true;
    /// <summary>
    /// When set, Start picks the AI colour by a coin flip.
    /// </summary>
    public static bool playRandom;


	public UICamera mainCamera;
    public UICamera UICamera;
    public GameObject piecePrefab;
	public GameObject pieceAlphaPrefab;

	public UITexture board;

	/// <summary>
	/// All pieces on the board; reset rebuilds dataBoard and both bitboards from this list, so its
	/// pieces' cells and colours are what counts.
	/// </summary>
	public List<Piece> li;
	[HideInInspector]public List<GameObject> cases;
	public PlayerScript player1;
	public PlayerScript player2;
    /// <summary>
    /// Start maps player1 to White and player2 to Black.
    /// </summary>
    PlayerScript playerWhite;
    PlayerScript playerBlack;


    enum State { None, WhiteWins, BlackWins, Pat, TimeOver }
	enum UIState { InGame, InSettings, InReplay }

	State state;
	UIState uistate;

	public UIObjects ui;

	public bool showLegalMoves;

	public UIAtlas PiecesPack;

	/// <summary>
	/// Moves in play order; undo pops from the end, and its count is the index under which playCase
	/// stores the next move.
	/// </summary>
	List<Move> history = new List<Move>();

	public bool initialized=false;
	
	/// <summary>
	/// Set while an AI search is pending so Update starts only one; cleared by AIThread.apply and
	/// cancelLastMove.
	/// </summary>
	static bool aiInPlay;


    /// <summary>
    /// Frames since Start; Update runs setup steps on frames 2, 4 and 5.
    /// </summary>
    int n = 0;

	

	public bool WhiteToPlay = true;


	#region fields



    public Vector3 zero_;
	public float dx_;
	public float dy_;
    public float boardScale_;
	bool endGameCalled=false;
	/// <summary>
	/// Board indexed [x][y], with null for an empty cell.
	/// </summary>
	public Piece[][] dataBoard;
	#endregion fields

	
	void Update () {
        // EXIT

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the top open layer first: the rating panel, then settings, then
            // replay, then the quit confirmation; only with none of these open does it pause both
            // clocks and ask to quit.
            if (ui.rate.gameObject.activeSelf)
            {
                ui.rate.gameObject.SetActive(false);
                return;
            }
            else
            {
                Debug.Log("state = " + uistate);
                if (uistate == UIState.InSettings)
                {
                    OnClickBackUI();
                }
                else if (uistate == UIState.InReplay)
                {
                    onHideReplay();
                }
                else if (ui.backConfirm.activeSelf)
                {

                    Debug.Log(" hide back window");
                    continueTimer();
                    ui.backConfirm.SetActive(false);
                }
                else
                {
                    Debug.Log("show back window");
                    player1.pauseTimer();
                    player2.pauseTimer();
                    showBackConfirm();
                }

            }
        }



        // Setup is spread over frames: frame 2 fits the main camera, frame 4 computes board
        // metrics, redraws the pieces and shows White to move, and frame 5 loads a saved game
        // after that.
        n ++;
        if (n == 4)
		{
            

            checkPiecesAlpha();
			supersizeme();

			for (int i = 0; i < li.Count; i ++)
			{
				li[i].resetBitmap();
			}
			playerWhite.ToPlay();
			playerBlack.OtherToPlay();
		}
        else if (n == 2)
        {
            // Sets the main camera viewport to the vertical band between the bottom UI reference
            // point and player1's bound, each converted to viewport coordinates and scaled by its
            // camera's rect height; ajustScreenSpace repeats this computation.
            Vector2 v = ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().WorldToViewportPoint(ui.bottom_point_ref.transform.position);
            Vector2 v2 = UICamera.GetComponent<UnityEngine.Camera>().WorldToViewportPoint(player1.bound.transform.position);
            v2 = v2 * UICamera.GetComponent<UnityEngine.Camera>().rect.height;
            v = v * ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().rect.height;
            mainCamera.GetComponent<UnityEngine.Camera>().rect = new Rect(0, v.y + ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().rect.y, mainCamera.GetComponent<UnityEngine.Camera>().rect.width, v2.y - v.y + ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().rect.height - UICamera.GetComponent<UnityEngine.Camera>().rect.height);
        }
        else if (n == 5)
        {
            checksavedGame();
        }


		// The AI is asked to move only when no search is pending, animations and the post-move
		// delay are over, it is the AI colour's turn and the game is still running.
		if (!aiInPlay && !inAnim() ) {
			if (WhiteToPlay && AIPlayWhite || !WhiteToPlay && AIPlayBlack ) {
				if (state == State.None) 
				{
					Debug.Log ("ask ai to play");
					AIPlay();

				}
			}
		}
		// Polls the background search each frame; apply is run here, on the main thread, because
		// it creates and destroys scene objects through playCase.
		if (thread != null) {
			if (thread.ready) {
				thread.apply();
				thread = null;
			} else {
                // While the search runs, the main thread's priority is lowered.
                Thread.CurrentThread.Priority = ThreadPriority.Lowest;
			}
		}
	}


	public bool inAnim() {
		
		// Counts the 1.5 seconds after an AI move as animation, so the next AI move is not
		// requested while the last one is still being shown.
		if (Time.time - lastAIPlay < 1.5)
		{
			return true;
		}


		foreach (Piece p in li) {
			if (p.inAnim()) {
				return true;
			}
		}
		return false;
	}

	/**
	 * refresh dataBoard, and me and other for the sides now set
	 * 
	 */
	public void reset()
	{
		// Rebuilds dataBoard and the bitboards from li, where a cell's bit is x + y*8, so (3,4) is
		// bit 35. Pieces whose colour is not the AI's go into me and the rest into other; with two
		// humans every piece lands in other.
		dataBoard = new Piece[8][];
		for (int i = 0; i < 8; i ++) {
			dataBoard[i] = new Piece[8];
		}
		me = other = 0;
		foreach (Piece p in li)
		{
			dataBoard[p.caseX][p.caseY] = p;
			if (p.color == Piece.Color.White && AIPlayBlack || p.color == Piece.Color.Black && AIPlayWhite)
				me |= (ulong)1 << (p.caseX + p.caseY * 8);
			else
				other |= (ulong)1 << (p.caseX + p.caseY * 8);
		}
	}
	public bool inBoard(int x, int y) 
	{
		return x>= 0 && y >= 0 && y<8 && x<8;
	}


	public bool turn(Piece.Color c)
	{
		// True when colour c is the side to move.
		return ((c == Piece.Color.White) == WhiteToPlay);
	}



	public bool canPlay(Piece.Color color)
	{
		// A colour can play if any empty cell would flip at least one piece; the count-only mode
		// of revAll leaves the board unchanged.
		for (int  x = 0; x < 8; x ++) {
			for (int  y = 0; y < 8; y ++) {

				if (dataBoard[x][y] == null) {
					if (revAll(x, y, color, Piece.other(color), true) > 0) {
						return true;
					}
				}
			}
		}
		return false;
	}



	public void justPlayed() {
		// Runs after a move is applied, while WhiteToPlay still names the mover.
		player1.scoreUpdate();
		player2.scoreUpdate();
        ui.saveButton.SetActive(true);
		if (initialized)
		{
			if (WhiteToPlay) playerWhite.justPlayed();
			else playerBlack.justPlayed();
		}

		// If the opponent has no legal move the turn is not handed over, so the mover plays again,
		// and checkState decides whether the game is over.
		if (!canPlay(WhiteToPlay ? Piece.Color.Black : Piece.Color.White)) {
			checkState();

			if (state == State.None) {
				// The no-move text, fading out over 5 seconds, shows when the side keeping the
				// turn is the AI, meaning the human has to pass.
				if (WhiteToPlay && AIPlayWhite ||
					!WhiteToPlay && AIPlayBlack) {
					ui.nomoveText.alpha  = 1;
					TweenColor.Begin(ui.nomoveText.gameObject,5, new Color32(255, 255, 255, 0)) ;
				} 
			}

			checkPiecesAlpha();
			return;
		}
		// Normal case: hand over the turn, refresh the hints, and notify the players only once
		// setup is done.
		WhiteToPlay = !WhiteToPlay;
		checkPiecesAlpha();
		if (initialized) {
			if (WhiteToPlay) {
				playerWhite.ToPlay();
				playerBlack.OtherToPlay();
			}
			else {
				playerBlack.ToPlay();
				playerWhite.OtherToPlay();
			}
			checkState();
		}
	}
	
	int number_of(Piece.Color c)
	{
		int n = 0;
		foreach (Piece p in li)
		{
			if (p.color == c) n++;
		}
		return n;
	}

	public void checkState()
	{
		// The game ends only when neither colour can move; the colour with more pieces wins and
		// equal counts give Pat.
		state = State.None;

		// No player can play

		if (!canPlay(Piece.Color.White) && !canPlay(Piece.Color.Black)) {
			if (number_of(Piece.Color.White) == number_of(Piece.Color.Black))
			{
				state = State.Pat;
			}
			else if (number_of(Piece.Color.White) > number_of(Piece.Color.Black))
			{
				state = State.WhiteWins;
			}
			else {
				state = State.BlackWins;
			}
		}
		if (state == State.WhiteWins ||
			state == State.BlackWins ||
			state == State.Pat)
		{
			endGame();
		}
	}

    public void timeOver()
    {
        // Ends the game with TimeOver without looking at the board.
        state = State.TimeOver;
        endGame();
    }
	public int score (bool white)
	{
		int n = 0;
		foreach (Piece p in li)
		{
			// Counts White pieces when white is true, Black pieces otherwise.
			if ((p.color == Piece.Color.White) == white) n++;
		}
		return n;
	}

	public void endGame() 
	{
		// endGameCalled makes this run once per scene; playCase also checks it to ignore moves
		// after the end.
		if (endGameCalled) return;
        // Clearing last_game keeps the finished game from being resumed on the next start.
        PlayerPrefs.SetInt("last_game",0);
        PlayerPrefs.Save();
        

		endGameCalled = true;

        // Increments the stored count of finished games; achievements unlock at 10, 50, 100, 200
        // and 1000, so the tenth game triggers the first one.
        int a = 1 + PlayerPrefs.GetInt("NGameDone");
        if (PluginScript.Instance != null)
        {
            PluginScript.Instance.submitScore("com.renrivan.game.Reversi2.TotalScore", a);
        }
        if (PluginScript.Instance != null) 
        {
            if (AIPlayBlack) { Common.track("/CountEndGame/AiPlayBlack/difficulty_" + difficulty + "/NGamesDone_" + a); }
            if (AIPlayWhite) { Common.track("/CountEndGame/AiPlayWhite/difficulty_" + difficulty + "/NGamesDone_" + a); }
        }
        
        PlayerPrefs.SetInt("NGameDone", a);
        if (a >= 10) Common.achievement("com.renrivan.game.Reversi2.GameWin10");
        if (a >= 50) Common.achievement("com.renrivan.game.Reversi2.GameWin50");
        if (a >= 100) Common.achievement("com.renrivan.game.Reversi2.GameWin100");
        if (a >= 200) Common.achievement("com.renrivan.game.Reversi2.GameWin200");
        if (a >= 1000) Common.achievement("com.renrivan.game.Reversi2.GameWin1000");
        ui.undoButton.SetActive(false);
		ui.settingsButton.gameObject.SetActive(false);
		ui.statsButton.SetActive(true);
		
        ui.homeButton.gameObject.SetActive(true);

        // Egalite
        if (state == State.Pat)
		{
			// Draw: the panel shows the difficulty line when an AI played and the button in
			// two-player games.
			ui.nullJob.gameObject.SetActive(true);
            ui.nullJob.sound1.SetActive(true);
            if (AIPlayBlack || AIPlayWhite) {

                ui.nullJob.difficulty.SetActive(true);
                ui.nullJob.button.SetActive(false);
                
            } else {
                ui.nullJob.difficulty.SetActive(false);
                ui.nullJob.button.SetActive(true);
                ui.nullJob.points.enabled = false;
            }


            if (AIPlayBlack || AIPlayWhite)
            {
                StatPart.draw();
            }


                if (AIPlayBlack)
            {
                Common.achievement("com.renrivan.game.Reversi2.AiPlayBlack_" + difficulty + "_Pat");
                Common.track("/EndGame/AiPlayBlack/difficulty_" + difficulty + "/Pat");
            } else if (AIPlayWhite)
            {
                Common.achievement("com.renrivan.game.Reversi2.AiPlayWhite_" + difficulty + "_Pat");
                Common.track("/EndGame/AiPlayWhite/difficulty_" + difficulty + "/Pat");
            } else
            {
                Common.achievement("com.renrivan.game.Reversi2.PatTwoPlayers");
                Common.track("/EndGame/twoplayers/Pat");
            }

		}


		//  Defaite


		else if ((state == State.BlackWins && AIPlayBlack) ||
			(state == State.WhiteWins && AIPlayWhite) )
		{
            // Reached when the winning colour is the AI's, so the human lost.
            if (AIPlayBlack)
            {
                Common.track("/EndGame/AiPlayBlack/difficulty_" + difficulty + "/Lost");
            } else if (AIPlayWhite)
            {
                Common.track("/EndGame/AiPlayWhite/difficulty_" + difficulty + "/Lost");
            }
            ui.badJob.gameObject.SetActive(true);
            if (AIPlayBlack || AIPlayWhite)
            {

                ui.badJob.difficulty.SetActive(true);
                ui.badJob.button.SetActive(false);
            }
            else
            {
                ui.badJob.difficulty.SetActive(false);
                ui.badJob.button.SetActive(true);
            }





            if (state == State.TimeOver) {
                ui.badJob.title.text = TextManager.translate["Time Over !"];
                ui.badJob.sound2.SetActive(true);
            }
            else
            {
                ui.badJob.title.text = TextManager.translate["Lost !"];
                ui.badJob.sound1.SetActive(true);
            }
            
		}
		//  Victoire

		else {
			// Any other outcome: the human beat the AI, or one side won a two-player game.
			ui.goodJob.gameObject.SetActive(true);
            if (AIPlayBlack || AIPlayWhite)
            {

                ui.goodJob.difficulty.SetActive(true);
                ui.goodJob.button.SetActive(false);
            }
            else
            {
                ui.goodJob.difficulty.SetActive(false);
                ui.goodJob.button.SetActive(true);
            }


            if (AIPlayBlack || AIPlayWhite)
            {
                StatPart.won(this);

                ui.goodJob.sound1.SetActive(true);
                if (AIPlayBlack)
                {
                    Common.achievement("com.renrivan.game.Reversi2.AiPlayBlack_" + difficulty + "_Won");
                    Common.track("/EndGame/AiPlayBlack/difficulty_" + difficulty + "/Won");
                }
                else if (AIPlayWhite)
                {
                    Common.achievement("com.renrivan.game.Reversi2.AiPlayWhite_" + difficulty + "_Won");
                    Common.track("/EndGame/AiPlayWhite/difficulty_" + difficulty + "/Won");
                }
            }
			else if (state == State.WhiteWins || state == State.TimeOver && !WhiteToPlay)
			{
                // In two-player games a TimeOver is credited to White when it is Black's turn and
                // to Black otherwise.
                ui.goodJob.points.enabled = false;

                Common.track("/EndGame/twoplayers/white_wins");
                if (state == State.TimeOver)
                {
                    ui.goodJob.sound2.SetActive(true);
                    ui.goodJob.title.text = TextManager.translate["Whites Wins !\n(Time Over)"];
                }
                else
                {
                    ui.goodJob.sound1.SetActive(true);
                    ui.goodJob.title.text = TextManager.translate["Whites Wins !"];
                }
            }
			else 
			{
                ui.goodJob.points.enabled = false;
                Common.track("/EndGame/twoplayers/blacks_wins");
                if (state == State.TimeOver)
                {
                    ui.goodJob.sound2.SetActive(true);
                    ui.goodJob.title.text = TextManager.translate["Blacks Wins !\n(Time Over)"];
                }
                else 
                {
                    ui.goodJob.sound1.SetActive(true);
                    ui.goodJob.title.text = TextManager.translate["Blacks Wins !"];
                }
            }
		}

		
		// Both players are told the game ended once the result panel is set up.
		player1.ended();
		player2.ended();

	}




	// REVERSI

	int reverse(int x, int y, int dx, int dy, Piece.Color color, Piece.Color otherColor, bool onlyCount, int exN, ulong cancel0, out ulong cancel)
	{
		// Walks from the cell after (x, y) in direction (dx, dy) until it meets a piece of color;
		// reaching the edge or an empty cell first means nothing is captured this way. Example:
		// playing (2,3) with the opponent on (3,3) and own piece on (4,3), direction (1,0) gives
		// n2 = 1.
		cancel = cancel0;
		int n2 =  0;

		int x2 = x + dx;
		int y2 = y + dy;
		int n = 0;
		for (;;) {
			if (x2 < 0 || x2 >=8 || y2 < 0 || y2 >= 8 || dataBoard[x2][y2] == null) {
				n2 = 0;
				break;
			}
			else if (dataBoard[x2][y2].color == color) {
				n2 = n;
				break;
			}

			x2 += dx;
			y2 += dy;
			n ++;

		}
		// Each flipped piece waits (1 + i + exN) * 3, so flips are staggered across all directions
		// of one move: the second direction's first piece waits after the first direction's last.
		if (!onlyCount) {
			x2 = x + dx;
			y2 = y + dy;



			for (int i = 0; i < n2; i ++) {
				dataBoard[x2][y2].color = color;
				dataBoard[x2][y2].wait = (1 + i + exN) * 3;

				// Records each flipped cell in the mask used by the bitboards and undo.
				cancel |= ((ulong)1 ) << ((x2 + y2 * 8) & 63);

				x2 += dx;
				y2 += dy;
			
			}

		}

		// Returns the running total, which revAll feeds into the next direction as exN.
		return (exN + n2);
	}

	int revAll(int x, int y, Piece.Color color, Piece.Color otherColor, bool onlyCount, out ulong cancel)
	{
		// Checks all eight directions, swapping cancel and dummy as input and output masks so
		// every direction's flips pile up, leaving cancel as the set of all flipped cells. The
		// result is the total captured count, where 0 means an illegal move.
		ulong  dummy=0;
		cancel = 0;


		int n = reverse(x,y,-1, 0,  color, otherColor, onlyCount,0, cancel, out dummy);
		n = reverse(x,y, 1, 0, color, otherColor, onlyCount, n, dummy, out cancel);	
		n = reverse(x,y,-1, 1, color, otherColor, onlyCount, n, cancel, out dummy);
		n = reverse(x,y, 1, 1, color, otherColor, onlyCount, n, dummy, out cancel);
		n = reverse(x,y,-1,-1, color, otherColor, onlyCount, n, cancel, out dummy);
		n = reverse(x,y, 1,-1, color, otherColor, onlyCount, n, dummy, out cancel);
		n = reverse(x,y, 0, 1, color, otherColor, onlyCount, n, cancel, out dummy);
		return reverse(x,y, 0,-1, color, otherColor, onlyCount, n, dummy, out cancel);

	}
	int revAll(int x, int y, Piece.Color color, Piece.Color otherColor, bool onlyCount)
	{
		// Overload for callers that only need the count.
		ulong dummy = 0;
		return revAll(x, y, color, otherColor, onlyCount, out dummy);
	}


	
	void continue_last_game()
	{
		// Replays the moves stored by playCase; nosave stops playCase from rewriting the stored
		// keys during the replay, and aiNoPlay stops AIPlay from starting a search.
		nosave = true;
        aiNoPlay = true;
        AIPlayBlack = PlayerPrefs.GetInt("last_game_AIPlayBlack") != 0;
        AIPlayWhite = PlayerPrefs.GetInt("last_game_AIPlayWhite") != 0;
        difficulty = PlayerPrefs.GetInt("last_game_difficulty");

        // last_game holds the index of the latest stored move, so indices 0 through n are
        // replayed.
        int n = PlayerPrefs.GetInt("last_game");
        Debug.Log("num=" + n);

        for (int i = 0; i <= n; i ++)
        {
            int x = PlayerPrefs.GetInt("last_game_"+i+"_x");
            int y = PlayerPrefs.GetInt("last_game_" + i + "_y");

            Debug.Log("play" + x + "," + y);

          playCase(x,y);
        
        }

        playerWhite.ai = AIPlayWhite;
        playerBlack.ai = AIPlayBlack;
        
        // Clock settings and remaining times are restored after the moves, then displayed by
        // updateChrono.
        PlayerScript.initialTime = PlayerPrefs.GetInt("last_game_timer_init");
		PlayerScript.timeAddon = PlayerPrefs.GetInt("last_game_timer_addon");

		player1.Start ();
		player2.Start ();

        player1.remaining = PlayerPrefs.GetInt("last_game_timerP1");
        player2.remaining = PlayerPrefs.GetInt("last_game_timerP2");
        player1.updateChrono();
        player2.updateChrono();




        nosave = false;
        aiNoPlay = false;

    }


	public void playCase(int x, int y) {
        // Unless replaying or finished, the move is stored under index history.Count before the
        // checks below; the first move also stores the settings that continue_last_game reads
        // back.
        if (!nosave && !endGameCalled) {


            int num = history.Count;
            if (num == 0) {//First Move
                PlayerPrefs.SetInt("last_game_difficulty", difficulty);
                PlayerPrefs.SetInt("last_game_AIPlayBlack", AIPlayBlack ? 1 : 0);
                PlayerPrefs.SetInt("last_game_AIPlayWhite", AIPlayWhite ? 1 : 0);
                PlayerPrefs.SetInt("last_game_timer_init", PlayerScript.initialTime);
                PlayerPrefs.SetInt("last_game_timer_addon", PlayerScript.timeAddon);
            }

            PlayerPrefs.SetInt("last_game_timerP1", (int)player1.remaining);
            PlayerPrefs.SetInt("last_game_timerP2", (int)player2.remaining);

            PlayerPrefs.SetInt("last_game_" + num + "_x", x);
            PlayerPrefs.SetInt("last_game_" + num + "_y", y);
            PlayerPrefs.SetInt("last_game", num);
            PlayerPrefs.Save();
        }

		// Off-board, occupied and non-capturing cells are ignored.
		if (!inBoard(x,y)) {
			return;
		}

		if (dataBoard[x][y] != null) {
			return;
		}

        if (revAll(x,y, (WhiteToPlay ? Piece.Color.White : Piece.Color.Black), 
            (WhiteToPlay ? Piece.Color.Black : Piece.Color.White), true) == 0)
        {
            return;
        }


        if (endGameCalled) {
			return;
		}

        Piece.Color color = WhiteToPlay ? Piece.Color.White : Piece.Color.Black;

		// The new piece is added first, with its own bit set by addPawn, then the flips; toggling
		// both bitboards with the flip mask moves each flipped cell from one to the other.
		addPawn(x , y, color);
		ulong cancel = 0;
		revAll(x,y, (WhiteToPlay ? Piece.Color.White : Piece.Color.Black), 
			(WhiteToPlay ? Piece.Color.Black : Piece.Color.White), false, out cancel);

		me ^= cancel;
		other ^= cancel;

		// The Move keeps the flip mask so cancelLastMove can restore exactly these cells.
		history.Add(new Move(this, x,y, cancel, color));
        checkUndoButton();

		// reset then rebuilds dataBoard and the bitboards from li, which now holds the new piece
		// and the flipped colours.
		reset();

        
		justPlayed();
		return;
	}

	void addPawn(int x, int y, Piece.Color color) {
		// Creates the scene piece, places it at its cell through this object's metrics and records
		// it in li and the matching bitboard; dataBoard only sees it after the next reset.
		GameObject g = (GameObject)Instantiate(piecePrefab);
		Piece b = (Piece)g.GetComponent<Piece>();
		b.rules = this;
		b.metrics = this;
		li.Add(b);
		g.transform.parent = transform;
        
		g.transform.localPosition = Vector3.zero;
		
		
		b.color = color;
		b.reScale();
		b.caseX = x;
		b.caseY = y;
		b.place();
		b.bitmapIndex = b.toBitmap;
        if ( color == Piece.Color.White && AIPlayBlack
            || color == Piece.Color.Black && AIPlayWhite)
            me |= (ulong)(1) << (x + y * 8);
        else
            other |= (ulong)( 1) << (x + y * 8);
    }


    #region UNSAFE IA

    /// <summary>
    /// Native search library; init_bits runs once per process before the first ia_android call,
    /// guarded by AIThread.initialized.
    /// </summary>
    [DllImport("ia")]
    static extern void init_bits();

    [DllImport("ia")]
    static extern int ia_android(ulong me, ulong other, int difficulty);
    #endregion 


    /// <summary>
    /// Computes one AI move off the main thread; Update polls ready and then calls apply.
    /// </summary>
    class AIThread {
		public Rules r;
        static bool initialized;
        public bool ready=false;
        ulong me, other;
        int x, y;
		

		
		public AIThread(Rules r, ulong me, ulong other) {
			this.r = r;
			Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            // The search thread starts here at the highest priority, while the calling thread is
            // set to the lowest.
            new Thread(new ThreadStart(run)) { Priority = ThreadPriority.Highest }.Start();
            this.me = me;
            this.other = other;
		}
        /// <summary>
        /// Shared by all instances: 1 while a search runs, so a second AIThread waits in 100 ms
        /// steps until the first one clears it.
        /// </summary>
        static int inCompute = 0;
        void run() {

            System.Threading.Thread.Sleep(100); 
            
            


            Debug.Log("InCompute...");
            while (Interlocked.CompareExchange(ref inCompute, 1, 0) != 0)
            {
                System.Threading.Thread.Sleep(100);
            }


            bool done = false;

            // On Android and iOS the native search is used when the level is above 3; otherwise it
            // is skipped when a random draw is 0 modulo 2 + difficulty, so at level 1 about one
            // time in three. It also needs more than 3 moves in history.
            if (Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer
                ) {
                if (difficulty > 3 || new System.Random().Next() % (2 + difficulty) != 0) {
                    if (r.history.Count > 3)
                    {
                        if (!initialized)
                        {
                            init_bits();
                            initialized = true;
                        }
                        // The result is a cell index decoded like the bitboard bits: 19 gives x =
                        // 3, y = 2.
                        int output = ia_android(other, me, difficulty);
                        x = output % 8;
                        y = output / 8;
                        done = true;
                    }
                }

            }


            // Fallback: a uniformly random legal move, computed while holding the lock on the
            // Rules object that apply and undo also take.
            if (!done) lock (r)
            {
                bool[][] data = new bool[8][];
                int n = 0;
                for (int  x = 0; x < 8; x ++) {
                    data[x] = new bool[8];
                    for (int  y = 0; y < 8; y ++) {
                        if (r.dataBoard[x][y] == null) {
                            data[x][y] = !(r.revAll(x,y, 
                                (r.WhiteToPlay ? Piece.Color.White : Piece.Color.Black), 
                                (r.WhiteToPlay ? Piece.Color.Black : Piece.Color.White), true) == 0);
                            n += data[x][y] ? 1 : 0;
                            
                        }
                    }
                }

                // rand picks one of the n legal cells, walking them in the same x-then-y order
                // used to count them; the cell where rand is 0 is taken. With 4 legal cells and
                // rand 2, the third legal cell met is chosen.
                int rand = new System.Random().Next() % n;
                for (int  ex = 0; ex < 8; ex ++) {
                    for (int  ey = 0; ey < 8; ey ++) {
                        if ( data[ex][ey]) {
                            if (rand == 0) {
                                x = ex;
                                y = ey;
                            }
                            rand --;
                        }
                    }
                }
            }

            // ready is set before the shared flag is released.
            ready = true;
            inCompute = 0;
        } 

        

		/// <summary>
		/// Runs on the main thread from Update; lastAIPlay starts the 1.5 second delay checked by
		/// inAnim.
		/// </summary>
		public void apply () {
			lock (r) r.playCase(x,y);
			r.thread = null;
			aiInPlay = false;
			r.lastAIPlay = Time.time;
		}
	}


    
	/// <summary>
	/// One hint piece per cell, shown at low opacity where the side to move may play.
	/// </summary>
	public Piece[][] piecesAlpha;

	void checkPiecesAlpha()
	{
		// Does nothing until Start has built the hint pieces.
		if (piecesAlpha == null) return;
		ui.piecesAlphaContainer.SetActive(showLegalMoves);
		if (!showLegalMoves) return;

		// otherColor here is the colour of the side to move.
		Piece.Color otherColor = WhiteToPlay ?
			Piece.Color.White : Piece.Color.Black;

		for (int  x = 0; x < 8; x ++) {
			if (piecesAlpha[x] == null) return;
			for (int  y = 0; y < 8; y ++) {
				if (piecesAlpha[x][y] == null) return;
				// A hint shows at alpha 0.3 on an empty, legal cell, and only when the side to
				// move is human; every other hint is hidden at alpha 0.
				if (dataBoard[x][y] == null &&
					(!WhiteToPlay || !AIPlayWhite) &&
					(WhiteToPlay || !AIPlayBlack) &&
					revAll(x,y, otherColor, Piece.other(otherColor), true) > 0) 
				{
					piecesAlpha[x][y].ui.alpha = 0.3f;
				} else {
					piecesAlpha[x][y].ui.alpha = 0;
				}
				piecesAlpha[x][y].color = otherColor;
				piecesAlpha[x][y].bitmapIndex = otherColor == Piece.Color.White ? 0:7;

				piecesAlpha[x][y].resetBitmap();
			}
		}

	}

	public void OnShowLegalMoves(GameObject b) {
		UICheckbox c = b.GetComponent<UICheckbox>();
		// Reads the checkbox state and redraws the hints to match.
		showLegalMoves = c.isChecked;
		checkPiecesAlpha();
	}


    void OnDisable()
    {
        PluginScript.Instance.hidePub(0);
    }

    /// <summary>
    /// Recomputes board metrics and the camera band, then re-places every piece and hint for the
    /// new layout.
    /// </summary>
    public void ajustScreenSpace()
    {
        supersizeme();
        Debug.Log("SCREEN SPACE OK");
        Vector2 v = ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().WorldToViewportPoint(ui.bottom_point_ref.transform.position);
        Vector2 v2 = UICamera.GetComponent<UnityEngine.Camera>().WorldToViewportPoint(player1.bound.transform.position);
        v2 = v2 * UICamera.GetComponent<UnityEngine.Camera>().rect.height;
        v = v * ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().rect.height;
        mainCamera.GetComponent<UnityEngine.Camera>().rect = new Rect(0, v.y + ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().rect.y, mainCamera.GetComponent<UnityEngine.Camera>().rect.width, v2.y - v.y + ui.boundBottomUICamera.GetComponent<UnityEngine.Camera>().rect.height - UICamera.GetComponent<UnityEngine.Camera>().rect.height);
        


        foreach (Piece p in li)
        {
            p.place();
        }
        for (int x = 0; x < 8; x ++)
        {
            for (int y = 0; y < 8; y ++)
            {
                piecesAlpha[x][y].place();
            }
        }
    }	
	// Use this for initialization
	void Start () {


        PluginScript.Instance.showPub(0, 0, 0);

        

		ui.nomoveText.alpha = 0;

        // With playRandom a coin flip picks the AI colour, and with any AI the shared initial time
        // is set to -1.
        if (playRandom) {
            bool res = (new System.Random()).Next() % 2 == 1;
            AIPlayBlack = res;
            AIPlayWhite = !res;
        }

        if (AIPlayWhite || AIPlayBlack) {
            PlayerScript.initialTime = -1;
        }

		aiInPlay = false;
        ui.settingsScript.hideNow();
        UICamera.gameObject.SetActive(true);
        ui.goodJob.gameObject.SetActive(false);
		ui.badJob.gameObject.SetActive(false);
		ui.nullJob.gameObject.SetActive(false);
		ui.SavedMessage.SetActive(false);
		li = new List<Piece>();
		// Opening position: Black on (3,4) and (4,3), White on (3,3) and (4,4).
		addPawn(3,4,Piece.Color.Black);
		addPawn(4,3,Piece.Color.Black);
		addPawn(3,3,Piece.Color.White);
		addPawn(4,4,Piece.Color.White);

		// Builds the 64 hint pieces under the hint container, all hidden at first.
		piecesAlpha = new Piece[8][];
		for (int  x = 0; x < 8; x ++) {
			piecesAlpha[x] = new Piece[8];
			for (int  y = 0; y < 8; y ++) {
				GameObject g = (GameObject)GameObject.Instantiate(pieceAlphaPrefab);
				Piece b = g.GetComponent<Piece>();
				b.metrics = this;
				g.transform.parent = ui.piecesAlphaContainer.transform;
				g.transform.localPosition = Vector3.zero;
				b.color = Piece.Color.Black;
				b.reScale();
				b.caseX = x;
				b.caseY = y;
				b.place();
				b.ui.alpha = 0;
				piecesAlpha[x][y] = b;
			}
		}
		// reset fills dataBoard from the four opening pieces.
		reset();

        playerWhite = player1;
        playerBlack = player2;
        playerWhite.ai = AIPlayWhite;
        playerBlack.ai = AIPlayBlack;

    }
	
	void checksavedGame() {
		
		// A saved game is restored by taking the sides, clocks and level from it and then
		// replaying its moves through playCase.
		if (savedGame != null) {


            if (AIPlayBlack) { Common.track("/LoadGame/AiPlayBlack/difficulty_" + difficulty); } else
                if (AIPlayWhite) { Common.track("/LoadGame/AiPlayWhite/difficulty_" + difficulty); } else
                    Common.track("/LoadGame/TwoPlayers/");

            // pvp means no AI; otherwise the AI takes the colour the human did not play.
            if (savedGame.pvp) {
				AIPlayWhite = false;
				AIPlayBlack = false;
			}
			else if (savedGame.playedWhite) {
				AIPlayWhite = false;
				AIPlayBlack = true;
			} else {
				AIPlayWhite = true;
				AIPlayBlack = false;
			}

			reset();
            Debug.Log("savedGame.initialTime = " + savedGame.initialTime);
            Debug.Log("playerBlack.remaining = " + playerBlack.remaining);

			PlayerScript.timeAddon = (int)savedGame.timeAddonWhite;
			PlayerScript.initialTime = (int)savedGame.initialTime;
			// With an AI the saved clock values are replaced by -1 and the saved level becomes
			// difficulty.
			if (AIPlayBlack || AIPlayWhite) {
				PlayerScript.timeAddon = -1;
				PlayerScript.initialTime = -1;
				difficulty = savedGame.aiLvl;
			}

            playerBlack.Start();
            playerWhite.Start();
            playerWhite.remaining = savedGame.timeWhite;
            playerBlack.remaining = savedGame.timeBlack;
            
			// Moves replay in order; initialized is still false, so justPlayed does not notify the
			// players meanwhile.
			foreach (Move m in savedGame.moves) {
				playCase(m.x,m.y);  
			}
			reset();
			// After the replay the clocks are cancelled and the turn is shown for the side to
			// move.
			player1.cancel();
			player2.cancel();
			(WhiteToPlay ? playerWhite : playerBlack).ToPlay();
			(WhiteToPlay ? playerBlack : playerWhite).OtherToPlay();
            
            playerWhite.ai = AIPlayWhite;
            playerBlack.ai = AIPlayBlack;
            
			
			
		} else {


            if (AIPlayBlack) { Common.track("/NewGame/AiPlayBlack/difficulty_"+difficulty); } else
            if (AIPlayWhite) { Common.track("/NewGame/AiPlayWhite/difficulty_" + difficulty); } else
                Common.track("/NewGame/TwoPlayers");


        }

		if ((AIPlayWhite && WhiteToPlay) ||
			(AIPlayBlack && !WhiteToPlay))
			AIPlay();

		// Cleared so the saved game is loaded only once.
		savedGame = null;

        if (AIPlayBlack || AIPlayWhite)
        {
            StatPart.difficulty = difficulty;
            StatPart.start();
        }




		// From here on AIPlay may start searches and justPlayed notifies the players.
		initialized = true;

        checkUndoButton();
        // A non-zero last_game means a stored unfinished game, which is replayed through playCase.
        if (PlayerPrefs.GetInt("last_game") != 0) {
            continue_last_game();
        }
    }
   

    public void add_history(Move m)
    {
        // Appends a move and refreshes the undo button.
        history.Add(m);
        checkUndoButton();
    }


	public Vector3 zero() {
		return zero_;
	}
	public float dx() {
		return dx_;
	}
	public float dy() {
		return dy_;
	}
	public float boardScale() {
		return boardScale_;
	}
	void supersizeme()
	{
		// Cell size is 160 units at a board scale of 1320, so a board scaled to 660 gives
		// boardScale_ 0.5 and cells of 80; zero_ is the board position less 3.5 cells in x and 4
		// cells in y.
		boardScale_ = board.transform.localScale.x/1320.0f;//board
		dx_ = boardScale_ * 160 ;
		dy_ = boardScale_ * 160 ;


		zero_ = new Vector3(
			board.transform.localPosition.x - 3.5f * dx_,
			board.transform.localPosition.y - 4.0f * dy_
			, 0);
	}

	public void OnChangeDamier(object newTexture) {
		// Swapping the board texture also recomputes the metrics.
		board.mainTexture = (Texture)newTexture;
		supersizeme();	
	}
	

	public void OnChangePieces(object newAtlas) {
		// Installs the chosen atlas as the replacement of the pieces atlas and redraws every
		// piece.
		PiecesPack.replacement = ((GameObject)newAtlas).GetComponent<UIAtlas>();
		foreach (Piece p in li) {
			p.resetBitmap();
		}
	}
	public void OnSaveGame(GameObject g) {

        // The save button stays hidden until justPlayed shows it after the next move.
        ui.saveButton.SetActive(false);
        SavedGame s = getSauvegarde();
		 s.save();
		ui.SavedMessage.SetActive(true);
	}

	public SavedGame getSauvegarde()
	{
		// Snapshot of cell colours, moves, sides, level, turn, clocks and a DateTime.ToBinary
		// timestamp; playedWhite is true whenever the AI is not White.
		SavedGame s = new SavedGame();
		s.piecesColors = new Piece.Color[8][];
		for (int  x = 0; x < 8; x ++) {
			s.piecesColors[x] = new Piece.Color[8];
			for (int  y = 0; y < 8; y ++) {
				s.piecesColors[x][y] = dataBoard[x][y] == null ? Piece.Color.None : dataBoard[x][y].color;
			}
		}
		s.moves = history;
		s.pvp = !(AIPlayWhite || AIPlayBlack);

		s.aiLvl = difficulty;
		s.incrUID();
		s.whiteToPlay = WhiteToPlay;
		s.playedWhite = !AIPlayWhite;
		s.date = System.DateTime.Now.ToBinary();
		s.timeWhite = playerWhite.remaining;
		s.timeBlack = playerBlack.remaining;

		s.timeAddonWhite = PlayerScript.timeAddon;
		s.initialTime = PlayerScript.initialTime;
		return s;
	}

	public void OnNewGame() {
		// Clearing last_game before reloading keeps the new scene from resuming the old game.
		PlayerPrefs.SetInt("last_game", 0);
		PlayerPrefs.Save();
		LoadSceneScript.LoadLevel("ingame");
	}
	public void onGotoStats() {
		LoadSceneScript.LoadLevel("stats");
	}
    

	public void OnShowTimer(GameObject timer) {
		UICheckbox u = timer.GetComponent<UICheckbox>();

		player1.showTimer = u.isChecked;
		player2.showTimer = u.isChecked;
		player1.showHideTimer();
		player2.showHideTimer();
	}



	public void OnSound(GameObject g)
	{
		// Mutes or unmutes all audio and keeps the NGUI sound volume in step.
		AudioListener.volume = g.GetComponent<UICheckbox>().isChecked ? 1.0f : 0.0f;
		NGUITools.soundVolume= AudioListener.volume;
	}

	
		

	void checkUndoButton() {
		ui.undoButton.SetActive(history.Count != 0 &&
			!(history.Count == 1 && AIPlayWhite)); // when ia is white, you can not go back enyway.
	}





	#region undo

	void cancelLastMove() {
		// Dropping the pending search means its result is never applied.
		thread = null;
		aiInPlay = false;
		if (history.Count == 0)
			return;
		Move m = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		// Keeps the stored game in step: last_game points to the new latest move, or 0 when
		// nothing is left.
		PlayerPrefs.SetInt("last_game", history.Count > 0 ? history.Count - 1 : 0);
		PlayerPrefs.Save();

        checkUndoButton();


        // Clears the placed cell from both bitboards, then toggles the flip mask to hand flipped
        // cells back.
        ulong n = ~((ulong)1 << (m.x + m.y * 8));
		me = me & n;
		other = other & n;

		me ^= m.cancel;
		other ^= m.cancel;

		// Flipped pieces get their colour swapped back, then the placed piece is removed from li
		// and destroyed.
		foreach (Piece p in li) {
			ulong i = (ulong)1 << (p.caseX + p.caseY * 8);
			if ((m.cancel & i) != 0) {
				p.color = Piece.other(p.color);
			}
        }
        Piece pi = dataBoard[m.x][m.y]; 
		li.Remove(pi);


		Destroy(pi.gameObject);

		// The turn returns to the side that made the undone move.
		WhiteToPlay = m.color == Piece.Color.White;

		reset();

	}

	public void cancelLastMove_aux () {
		if (history.Count == 0)
			return;
		Move m = history[history.Count - 1];
		// The colour now on the last move's cell tells whose move it was.
		Piece.Color color = dataBoard[m.x][m.y].color;
		if ((color == Piece.Color.Black && AIPlayBlack) || 
		    (color == Piece.Color.White && AIPlayWhite)) {
			// An AI move is undone together with any directly preceding moves of the same colour,
			// which occur when the human had to pass.
			while(true) {
				cancelLastMove();
				if (history.Count == 0)
					break;
				m = history[history.Count - 1];
				Piece.Color color2 = dataBoard[m.x][m.y].color;
				if (color2 != color)
					break;
			}
		} else {
			cancelLastMove();
		}
	}
	#endregion undo
	public void OnClickBackIngame() {
		if (history.Count < 2 && AIPlayWhite) //when AI started the game, first time we can't cancel (we cancel always in twos)
			return;
		if (history.Count == 0) //no cancel.
			return;

		player1.cancel();
		player2.cancel();
		// Undo runs under the lock also taken by the AI search and apply.
		lock (this) cancelLastMove_aux();
		player1.scoreUpdate();
		player2.scoreUpdate();
		(WhiteToPlay ? playerWhite : playerBlack).ToPlay();
		(WhiteToPlay ? playerBlack : playerWhite).OtherToPlay();

		// If undo left the AI to move, undo again so control returns to the human at their
		// previous turn.
		if (WhiteToPlay && AIPlayWhite)
			OnClickBackIngame();
		else if (!WhiteToPlay && AIPlayBlack)
			OnClickBackIngame();
        
		checkPiecesAlpha();
	}


    public void continueTimer()
    {
        player1.continueTimer();
        player2.continueTimer();
    }

	public void OnClickMenu() {
		Debug.Log ("SHOW MENU");
		// Opening settings pauses both clocks; OnClickBackUI resumes them.
		uistate = UIState.InSettings;

		
		ui.settings.SetActive(true);
		ui.SavedMessage.SetActive(false);
		
		
		player1.pauseTimer();
		player2.pauseTimer();
		
	}
	public void OnClickBackUI() {
		if (uistate == UIState.InSettings) {
			ui.settingsScript.hide();
            uistate = UIState.InGame;
			player1.continueTimer();
			player2.continueTimer();
		}
	}

	public void onGotoHome() 
	{
		// With settings open, they are hidden first and the quit dialog appears from onGotoHome2
		// once the hide tween ends.
		if (ui.settings.activeSelf)
		{
			uistate = UIState.InGame;
			ui.settingsScript.hide();
			ui.settingsScript.tween.callWhenFinished = "onGotoHome2";
			ui.settingsScript.tween.eventReceiver =gameObject;
		} else
		{
			ui.backConfirm.SetActive(true);
		}
	}

	public IEnumerator onGotoHome3()
	{
		// Waits one frame before showing the confirmation.
		yield return 1;
		ui.backConfirm.SetActive(true);
		
	}
	public void onGotoHome2() {
		StartCoroutine(onGotoHome3());
	}

    public void showBackConfirm() {
        // Hands this object to the quit dialog; nothing shows while settings are open.
        if (!ui.settings.activeSelf)
        {
            ui.backConfirm.SetActive(true);
            ui.backConfirm.GetComponent<dialogQuit>().rules = this;
        }
    }

	public void onShowReplay() {
		// Replay opens through onShowReplay2 once the settings hide tween finishes.
		ui.settingsScript.hide();
		ui.settingsScript.tween.eventReceiver =gameObject;
		ui.settingsScript.tween.callWhenFinished = "onShowReplay2";
		ui.settings.GetComponent<AdsHider>().skip = true;
	}
	public void onShowReplay2()
	{

		ui.replayObject.gameObject.SetActive(true);
		// Hands the move history to the replay view.
		ui.replayObject.moves(history);
		uistate = UIState.InReplay;
	}
	public void onHideReplay()
	{
		ui.replayObject.gameObject.SetActive(false);
		// Closing replay resumes both clocks.
		player1.continueTimer();
		player2.continueTimer();
		uistate = UIState.InGame;
	}
	
	bool aiNoPlay;
	AIThread thread;
	float lastAIPlay;

    /// <summary>
    /// Bitboards with bit x + y*8 set for occupied cells: me for the colour the AI does not play,
    /// other for the rest. reset rebuilds them; playCase and undo also toggle them.
    /// </summary>
    public ulong me, other;
    

    /// <summary>
    /// Set while continue_last_game replays, so playCase does not store the moves again.
    /// </summary>
    bool nosave=false;

	private void AIPlay() {
        Debug.Log("call AI PLAY" + aiNoPlay);
		// Skipped during continue_last_game's replay and before checksavedGame finishes setup;
		// otherwise marks a search pending and starts AIThread with the current bitboards.
		if (aiNoPlay) return;
		if (!initialized) return;
		aiInPlay = true;
        

		thread = new AIThread(this, me, other);
	}
}
