/*
 * Replay viewer for a recorded game. moves builds one row per pair of moves, chains each row's
 * anchor to the row above and clears old rows and discs. On the fifth Update after that, makeBoard
 * derives board metrics, lays the four opening discs and selects the first move. select_ plays or
 * undoes moves one at a time to reach an index, then scrolls the rows so the chosen one sits at
 * refPoint. The class also supplies the Metrics each Piece reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class movsListScript : MonoBehaviour, Metrics {

	public UICamera camera;
	public UIAnchor anchorSelected;
	public UISlicedSprite spriteSelected;
	public GameObject piecePrefab;
	
	public GameObject movesContainer;
	public GameObject movesModel;
	
	public UITexture board;
	
	private Vector2 refPoint;
	
	
	/// <summary>
	/// Holds the four opening discs plus one per played move, in play order; play and undo rely on
	/// this count.
	/// </summary>
	private List<Piece> li;
	private List<Piece> prise=new List<Piece>();
	
	public GameObject pannelPieces;
	
	public Vector3 zero_;
	public float dx_;
	public float dy_;
	public float boardScale_;
	
	public Vector3 zero(){ return zero_; }
	public float dx(){ return dx_; }
	public float dy(){ return dy_; }
	public float boardScale(){ return boardScale_; }
	
	private int nupdate;
	
	private void makePieces(){
		li = new List<Piece>();
		
		GameObject go = Instantiate (piecePrefab) as GameObject;
		Piece piece = go.GetComponent<Piece>();
		piece.metrics = this;
		li.Add(piece);
		
		go.transform.parent = pannelPieces.transform;
		go.transform.localPosition = Vector3.zero;
		
		piece.caseX = 3;
		piece.caseY = 3;
		piece.color = Piece.Color.White;
		
		go = Instantiate (piecePrefab) as GameObject;
		piece = go.GetComponent<Piece>();
		piece.metrics = this;
		li.Add(piece);
		
		go.transform.parent = pannelPieces.transform;
		go.transform.localPosition = Vector3.zero;
		
		piece.caseX = 4;
		piece.caseY = 4;
		piece.color = Piece.Color.White;
		
		go = Instantiate (piecePrefab) as GameObject;
		piece = go.GetComponent<Piece>();
		piece.metrics = this;
		li.Add(piece);
		
		go.transform.parent = pannelPieces.transform;
		go.transform.localPosition = Vector3.zero;
		
		piece.caseX = 4;
		piece.caseY = 3;
		piece.color = Piece.Color.Black;
		
		go = Instantiate (piecePrefab) as GameObject;
		piece = go.GetComponent<Piece>();
		piece.metrics = this;
		li.Add(piece);
		
		go.transform.parent = pannelPieces.transform;
		go.transform.localPosition = Vector3.zero;
		
		piece.caseX = 3;
		piece.caseY = 4;

		piece.color = Piece.Color.Black;

	}

	/// <summary>
	/// Column letter plus one-based row, so x 2, y 3 gives c4.
	/// </summary>
	public string caseText(Move m){
		string[] lettres = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j" };
		return lettres[m.x]+(m.y+1);
	}
	
	public void Update(){
		// The rows container's viewport position, taken every frame for select_ to scroll to.
		refPoint = camera.GetComponent<Camera>().WorldToViewportPoint(movesContainer.transform.position);
		// Runs only when the counter equals 4, on the fifth frame after moves resets it.
		if(nupdate==4) makeBoard ();
		nupdate++;
	}
	
	public void makeBoard(){
		// Cells are 160 units at a board scale of 1320, so a scale of 660 gives 80-unit cells.
		// zero_ lies 3.5 cells left of the board position and 8 cells plus 20 scaled units below
		// it.
		boardScale_ =  board.transform.localScale.x/1320;
		dx_ = boardScale_*160;
		dy_ = boardScale_*160;
		zero_ = new Vector3(board.transform.localPosition.x-3.5f*dx_, board.transform.localPosition.y-40*boardScale_/2-8*dy_, 0);
		makePieces();
		if(movesList == null) return;

		if(movesList.Count > 0)
		{
			UIAnchor uia = movesList[0].GetComponent<UIAnchor>();
			uia.enabled = false;
			
			movesList[0].transform.localPosition = new Vector3 (movesList[0].transform.localPosition.x, movesList[0].transform.localPosition.y, 0);
			
		}
		foreach(MovePresentationScript m in movesList) {
			m.transform.localPosition = new Vector3 (0, m.transform.localPosition.y, 0);
			}
			// Move 0 is played here, so the play(0) inside select_(0) is ignored because li
			// already holds five discs.
			play (0);
		select_(0);
		
	}
	
	private List<Move> li_moves;
	
	
	List<MovePresentationScript> movesList;
	
	public UIWidget bg;
	
	public GameObject gameObjectTween;

	public void moves(List<Move> li_moves){
		
		if(li_moves.Count==0){
			spriteSelected.gameObject.SetActive(false);
		}
		
		this.li_moves = li_moves;
		// One row per pair of moves; for example, 5 moves give 3 rows.
		movesList = new List<MovePresentationScript>((li_moves.Count+1)/2);
		
		
		MovePresentationScript[] movs = movesContainer.GetComponentsInChildren<MovePresentationScript>();
		foreach(MovePresentationScript m in movs){
			Destroy (m.gameObject);
		}
		
		if(li!=null) foreach(Piece e in li){
			Destroy (e.gameObject);
		}
		
		if(prise!=null) foreach(Piece e in prise){
			Destroy (e.gameObject);
		}
		
		li=new List<Piece>();
		prise = new List<Piece>();
		
		// Makes Update call makeBoard again on its fifth call.
		nupdate=0;
		
		int n=0;
		
		UIWidget lastWidget = board;
		
		for(int i=0;i<li_moves.Count;i+=2){
			Move w = li_moves[i];
			Move b = (i+1<li_moves.Count) ? li_moves[i+1] : null;
			
			n++;
			
		GameObject go = Instantiate (movesModel) as GameObject;
		go.transform.parent = movesContainer.transform;
		go.transform.position = Vector3.zero;
		go.transform.localScale = Vector3.one;
		
		MovePresentationScript ps = go.GetComponent<MovePresentationScript>();
		// i is even, so this is the one-based row number: i of 4 shows 3.
		ps.counter.text = ""+((i+1)/2+1);
		ps.lbl1.text = caseText(w);
		ps.lbl1.name = "move "+n+" "+ps.lbl1.text;
		ps.s1.spriteName = (w.color == Piece.Color.White) ? "Coin01" : "Coin07";
			
			if(b!=null){
		ps.lbl2.text = caseText(b);
		ps.lbl2.name = "move "+n+" "+ps.lbl2.text;
		ps.s2.spriteName = (b.color == Piece.Color.White) ? "Coin01" : "Coin07";
			}else{
				// With an odd move count the last row has no second move, so that half is made
				// invisible.
				ps.lbl2.alpha = 0;
				ps.s2.alpha = 0;
				
			}
		
		movesList.Add(ps);
		
		TextScale ts = ps.lbl1.GetComponent<TextScale>();
		ts.camera = camera.GetComponent<Camera>();
		ts = ps.lbl2.GetComponent<TextScale>();
		ts.camera = camera.GetComponent<Camera>();
		
		UIAnchor uia = go.GetComponent<UIAnchor>();
		// The first row hangs from the board and each later row from the previous row's first
		// sprite; anchors inside the row that have no container use bg.
		uia.widgetContainer = lastWidget;
			
			foreach(UIAnchor u2 in go.GetComponentsInChildren<UIAnchor>()) {
				if(u2.widgetContainer==null) u2.widgetContainer = bg;
				}
		
		lastWidget = ps.s1;
			
			if(n!=1){
		uia.dontMoveX = true;
		}
		}
	}
	
	void play(int index){
		// Only the next unplayed move is applied: index must equal li.Count-4, so repeated or
		// skipped indexes do nothing.
		if(index<0 || index>=li_moves.Count) return;
		Debug.Log("play "+index+" / "+li.Count);
		if(index!=li.Count-4) return;
		Move mv = li_moves[index];
		
		GameObject go = Instantiate (piecePrefab) as GameObject;
		Piece piece = go.GetComponent<Piece>();
		piece.metrics = this;
		li.Add(piece);
		
		go.transform.parent = pannelPieces.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.zero;
		
		
		piece.caseX = mv.x;
		piece.caseY = mv.y;
		piece.place();

		piece.color = mv.color;
		
		for(int x = 0;x<8;x++) for(int y=0;y<8;y++){
			// Bit x+8y of mv.cancel marks a square whose disc flips; for example, square (2,3) is
			// bit 26.
			ulong o = (((ulong)1)<<(x+y*8));
				if((o & mv.cancel)!=0){
				foreach(Piece p in li) {
					if(p.caseX==x && p.caseY == y) p.color = Piece.other(p.color);
					}
				}
			}
	}
	void undo(int index){
		
		if(index<0 || index>=li_moves.Count) return;
		Debug.Log("undo "+index+" / "+li.Count);
		// Only the latest played move, index li.Count-5, can be undone; its disc is the last one
		// in li.
		if(index!=li.Count-5) return;
		Move mv = li_moves[index];
		
		
		Piece p = li[li.Count-1];
		li.Remove (p);
		Destroy (p.gameObject);
		
		
		for(int x = 0;x<8;x++) for(int y=0;y<8;y++){
			ulong o = (((ulong)1)<<(x+y*8));
			if((o & mv.cancel)!=0){
				foreach(Piece pp in li) {
					if(pp.caseX==x && pp.caseY == y) pp.color = Piece.other(pp.color);
				}
			}
		}
	}

	public void onNext(){
		select_ (selected+1);

	}
	
	public void onPrev(){
		select_ (selected-1);

	}
	
	public void onFst(){
		select_(0);
	}
	
	public void onLst(){
		select_(li_moves.Count-1);
	}
	
	private int selected=-1;
	
	public void select_(int i){
		
		if(i>=li_moves.Count) return;
		if(i<0) return;
		
		
		
		spriteSelected.gameObject.SetActive(true);
		
		// Going back undoes moves from selected down to i+1. Going forward calls play from
		// selected to i, where play ignores -1 and indexes that are already played.
		if(selected>i){
			for(int n=selected;n>i;n--){
				undo (n);
			}
		}else if(selected<i){
			for(int n=selected;n<=i;n++){
				play (n);
			}
		}
		
		selected=i;
		// Odd indexes are the second move of a row, so the highlight pivots TopLeft, and even ones
		// TopRight; i then becomes the row index.
		spriteSelected.pivot = (i%2==1)? UIWidget.Pivot.TopLeft : UIWidget.Pivot.TopRight;
		i/=2;

		spriteSelected.transform.localPosition = Vector3.zero;
		anchorSelected.widgetContainer = movesList[i].s1;

		// The chosen row is moved onto refPoint. For a later row, row 0 gets the same local shift,
		// the other rows being anchored in a chain below it. z is then forced to 0.
		Vector3 world = camera.GetComponent<Camera>().ViewportToWorldPoint(refPoint);

		if(i==0){
			movesList[0].transform.position = world;
			
			movesList[0].transform.localPosition = new Vector3 (movesList[0].transform.localPosition.x, movesList[0].transform.localPosition.y, 0);
			return;
		}
		
		Vector3 lp = movesList[i].transform.localPosition;
		movesList[i].transform.position = world;
		Vector3 d =  movesList[i].transform.localPosition - lp;
		movesList[0].transform.localPosition += d;
		
		movesList[i].transform.localPosition = new Vector3 (movesList[i].transform.localPosition.x, movesList[i].transform.localPosition.y, 0);
		movesList[0].transform.localPosition = new Vector3 (movesList[0].transform.localPosition.x, movesList[0].transform.localPosition.y, 0);

		
	}

	public Camera[] cameras;

	private List<int> list;

	void OnEnable(){
		// Slides the panel down from screen height to 0 over 0.7 seconds, at z 150.
		gameObjectTween.gameObject.transform.localPosition = new Vector3(0, Screen.height, 150);
		TweenPosition.Begin (gameObjectTween, 0.7f, new Vector3(0, 0, 150));
	Piece.touch_enabled = false;
		Debug.Log ("enable");
	list = new List<int>();
	cameras=Camera.allCameras;

	foreach(Camera c in cameras){
	UICamera uic = c.gameObject.GetComponent<UICamera>();
	if(uic==null) continue;
	if(uic==camera) continue;
	// Saved in camera order for OnDisable to restore by index; the camera field is the one
	// UICamera left active.
	list.Add((int)uic.eventReceiverMask);
	uic.eventReceiverMask = 0;
	}
	}

	void OnDisable(){
	Piece.touch_enabled = true;
		Debug.Log ("disable");
	int i=0;
	foreach(Camera c in cameras){
			if(!c) continue;
	UICamera uic = c.gameObject.GetComponent<UICamera>();
	if(uic==null) continue;
	if(uic==camera) continue;
	uic.eventReceiverMask = list[i++];
	}
	}

}
