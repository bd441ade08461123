/*
 * Shows one saved game in the load list: its date, AI difficulty and a small board. Selection is
 * shared through the static exActif, so picking an entry unhighlights the previous one and shows
 * or hides LoadingScript's action bar. The board is drawn by instantiating one piece sprite per
 * nonempty cell, one cell per frame, starting after a 15-frame delay.
 */
using System;
using UnityEngine;

public class ReplayScript : MonoBehaviour {
	public UILabel date;
    public UILabel difficulty;
	public LoadingScript loadingScript;
	public GameObject background;
	public static ReplayScript exActif;

	public GameObject piecePrefab;
	public GameObject board_go1;
	public GameObject board_go2;

	public int index;
	public UITexture ChessBoard;
	
	public bool first;
	public bool last;

	// Use this for initialization
	void Start () {
	}
	
	public void unselect()
	{
		background.GetComponent<UISlicedSprite>().color = new Color(1f, 1f, 1f, 1f);
	}

	public void select_()
	{
		background.GetComponent<UISlicedSprite>().color = new Color(1f, 187f/255f, 0f, 1f);
	}

	public void selectMe()
	{
		// Tapping the selected entry again clears the selection and hides the bar.
		if(exActif == this)
		{
			unselect();
			exActif = null;
			loadingScript.barre.SetActive(false);
		}
		else
		{
			if(exActif != null)
				exActif.unselect();
			select_();
			exActif = this;
			if(loadingScript != null && loadingScript.barre != null)
				loadingScript.barre.SetActive(true);
		}
	}
	
	public void setCameras(UICamera cam)
	{
		// Anchors, stretches and TextScale components are pointed at the list camera, so their
		// layout is computed against it.
		var anchors = GetComponentsInChildren<UIAnchor>();
		foreach(var c in anchors)
		{
			c.uiCamera = cam.GetComponent<Camera>();
		}
		
		var stretches = GetComponentsInChildren<UIStretch>();
		foreach(var c in stretches)
		{
			c.uiCamera = cam.GetComponent<Camera>();
		}

		var TextScales = GetComponentsInChildren<TextScale>();
		foreach(var c in TextScales)
		{
			c.camera = cam.GetComponent<Camera>();
		}
	}
	
	int n;
	SavedGame toCompute;

	void Update () {
		// Anchors are switched off at frame 5 to freeze the layout, and board drawing waits until
		// frame 15.
		if(n == 5)
		{
			gameObject.GetComponent<UIAnchor>().enabled = false;
			board_go1.gameObject.GetComponent<UIAnchor>().enabled = false;
		}
		n++;
		
		if(n < 15)
			return;
		
		if(background == null)
		{
			return;
		}
		
		if(toCompute != null)
		{
			game = toCompute;

			// Cells are scanned with x running 0 to 7 inside each y, so a full board takes 64
			// frames before toCompute is cleared.
			if(game.piecesColors != null && game.piecesColors[x][y] != Piece.Color.None)
			{
				GameObject go = Instantiate(piecePrefab)as GameObject;

				UISprite ui = go.GetComponent<UISprite>();
				Piece.Color co = game.piecesColors[x][y];
				ui.spriteName= PieceSprite.spriteName(co, ui.atlas);
				ui.transform.parent = board_go2.transform;
				// Each cell is an eighth of the board's width. Column i is centred at dim/2 +
				// dim*i and row j at dim*(j - 3.5), so rows are centred on zero. Two-player games
				// swap the axes.
				var dim = ChessBoard.transform.localScale.x/8f;
				
				ui.MakePixelPerfect();
				ui.transform.localScale = new Vector3(dim,dim,1);
				
				int i, j;
				if(game.pvp)
				{
					i = y;
					j = x;
				}
				else
				{
					i = x;
					j = y;
				}
				
				ui.transform.localPosition = new Vector3 (dim/2 + dim * i,dim *(j -3.5f), -2);
			}
			
			x++;
			if(x == 8)
			{
				y++;
				x = 0;
			}
			if(y == 8)
			{
				toCompute = null;
			}
		}
	}
	
	int x, y;

	public void computeMoves(SavedGame game)
	{
		difficulty.gameObject.SetActive(!game.pvp);
		difficulty.text = eloManager.aiName(game.aiLvl);
		toCompute = game;
		this.game = game;
		// Resetting the scan cell makes a recomputed entry redraw from the first cell.
		x = 0; y = 0;

		try
		{
			// The date is stored in DateTime binary form. If converting or formatting it throws,
			// fallback text is shown instead.
			date.text = System.DateTime.FromBinary(game.date).ToShortDateString() + "\n"+ System.DateTime.FromBinary(game.date).ToShortTimeString();
		}
		catch(Exception)
		{
			date.text = "date invalide...";
		}
	}
	
	public SavedGame game;
}
