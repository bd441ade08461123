/*
 * Elo-style rating kept in statics and in the EloPoint and EloNgame prefs. startGame must run
 * before won or draw. It computes the three possible results against the AI's rating and saves the
 * loss at once; won and draw later overwrite it with their precomputed value. OnEnable shows the
 * current rating and the three changes.
 */
using UnityEngine;

public class eloManager : MonoBehaviour {
	
	private static int eloPoint_=0;
	private static int ngame=0;
	
	public UILabel wonLabel;
	private static int wonValAdd;
	private static int wonVal;
	
	public UILabel drawLabel;
	private static int drawVal;
	private static int drawValAdd;
	
	public UILabel lostLabel;
	private static int lostVal;
	private static int lostValAdd;
	
	public UILabel currentLabel;
	
	public static int eloPoint(){
		// Zero means not yet loaded, and a stored 0 or a missing key falls back to 1199.
		if(eloPoint_==0){
			eloPoint_ = PlayerPrefs.GetInt ("EloPoint");
			ngame = PlayerPrefs.GetInt ("EloNgame");
		}
		if(eloPoint_==0) eloPoint_=1199;
		return eloPoint_;
	}
	
	public static void reset(){
		eloPoint_=1199;
		ngame=0;
		PlayerPrefs.SetInt ("EloPoint", eloPoint_);
		PlayerPrefs.SetInt ("EloNgame", 0);
		PlayerPrefs.Save ();
	}
	
	public static void won(){
		eloPoint_ = wonVal;
		PlayerPrefs.SetInt ("EloPoint", wonVal);
		PlayerPrefs.Save ();
	}
	
	public static void draw(){
		eloPoint_ = drawVal;
		PlayerPrefs.SetInt ("EloPoint", drawVal);
		PlayerPrefs.Save ();
	}
	
	public static void startGame(int eloIA){
		eloPoint();
		float delta = eloPoint_ - eloIA;
		if(delta > 400) delta = 400;
		if(delta < -400) delta = -400;
		// Expected score is 1/(1+10^(-delta/400)); with delta clamped to ±400 it stays between
		// about 0.09 and 0.91.
		float P_D = 1/( 1 + Mathf.Exp(Mathf.Log(10)*-delta/400));
		
		int K = (ngame < 30) ? 30 : ( (eloPoint_<2400) ? 15 : 10 );
		// Casts truncate toward zero. At 1199 against 1200 with K 30, P_D is about 0.4986, giving
		// +15, 0 and -14.
		wonValAdd = (int) ( K*(1 - P_D) );
		drawValAdd = (int) ( K*(0.5f - P_D) );
		lostValAdd = (int) ( K*(0 - P_D) );
		
		Debug.Log ("eloIA = "+eloIA+" d="+delta+" p_d="+P_D+" k="+K+" wonValAdd="+wonValAdd+" drawvalAdd="+drawValAdd+" lostValAdd="+lostValAdd);
		
		wonVal = eloPoint_+wonValAdd;
		drawVal = eloPoint_+drawValAdd;
		lostVal = eloPoint_+lostValAdd;
		
		// The loss is committed now, so a game left unfinished keeps it.
		eloPoint_ = lostVal;
		PlayerPrefs.SetInt ("EloPoint", lostVal);
		ngame++;
		PlayerPrefs.SetInt ("EloNgame", ngame);
		PlayerPrefs.Save ();
	}
	
	void OnEnable(){
		eloPoint ();
		
		if(currentLabel!=null) currentLabel.text = "" + eloPoint_+" "+TextManager.translate["points"];
		if(lostLabel!=null) lostLabel.text = "" + lostValAdd+" "+TextManager.translate["points"];
		if(drawLabel!=null) drawLabel.text = ((drawValAdd<0) ? "":"+")+drawValAdd+" "+TextManager.translate["points"];
		if(wonLabel!=null) wonLabel.text = "+"+wonValAdd+" "+TextManager.translate["points"];
		
		
	}

	public static int eloofIA(int ia){
		// Any level outside 0 to 7 rates as 1000.
		if(ia == 0) return 800;
		if(ia == 1) return 1000;
		if(ia == 2) return 1200;
		if(ia == 3) return 1600;
		if(ia == 4) return 1800;
		if(ia == 5) return 2000;
		if(ia == 6) return 2100;
		if(ia == 7) return 2200;
		return 1000;
	}

	public static string aiName(int ia){
		string[] names = {"Child", "Beginner", "Easy", "Medium", "Hard", "Expert", "Master"};
		if(ia<0) ia = 0;
		// Clamped to the seven names, so level 7 also reads as Master.
		if(ia>=names.Length) ia = names.Length-1;
		return TextManager.translate[names[ia]];
	}
}
