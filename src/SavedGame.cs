/*
 * Stores one checkers game per binary file named by uid under persistentDataPath. A separate
 * counter file holds the number of saved games, which is also the next uid. save and the uid
 * constructor must read and write the fields in exactly the same order. PlayerPrefs keep per-mode
 * game counts. delete renumbers the later files so uids stay contiguous.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

[Serializable]
public class SavedGame
{
	/// <summary>
	/// Caches the counter file's value; 0 makes globalUid read the file again.
	/// </summary>
	static public int global_uid = 0;
	public int uid = 0;
	public long date;
	public List<Move>moves;
	public int aiLvl = 0;
	public bool pvp = false;
	public bool playedWhite = false;
	public bool whiteToPlay = true;
	public float timeWhite;
	public float timeBlack;
	public float timeAddonWhite = 0;
	public float initialTime;
	public Piece.Color pawnColor;
	public Piece.Color[][] piecesColors = null;
	
	public SavedGame ()
	{
		Debug.Log ("uid = " + uid);
	}
	public SavedGame (int uid)
	{
		this.uid = uid;
		string path = filename (uid);
		// File.Open throws if the file does not exist.
		Stream saveFile = File.Open (path, System.IO.FileMode.Open);
		
		if (saveFile == null) {
			throw new Exception ("Partie invalide " + uid);
		}
		int versionFichier;
		
		// save writes uid in this first slot; it is read here and not used.
		readInt (saveFile, out versionFichier);

		readLong (saveFile, out date);

		int nbrMoves;
		readInt (saveFile, out nbrMoves);
		moves= new List<Move>(nbrMoves);
		for (int i=0; i<nbrMoves; i++) {
			Move moveNew = new Move();
			moves.Add (moveNew);
			readMove (saveFile, moveNew);
		}
		readInt (saveFile, out aiLvl);
		readBool (saveFile, out playedWhite);
		readBool (saveFile, out whiteToPlay);
		readFloat (saveFile, out timeWhite);
		readFloat (saveFile, out timeBlack);
		readFloat (saveFile, out timeAddonWhite);
		readFloat (saveFile, out initialTime);
		
		// The 8x8 colour grid is stored as 64 ints, x outer and y inner, matching save.
		piecesColors = new Piece.Color[8][];
		for(int x=0; x<8; x++)
		{
			piecesColors[x] = new Piece.Color[8];
			for(int y=0; y<8; y++)
			{
				int piecesColor;
				readInt(saveFile, out piecesColor);
				
				piecesColors[x][y] = (Piece.Color)piecesColor;
			}
		}
		
		readBool (saveFile, out pvp);
		saveFile.Close ();
	}
	
	static void Incr(string s)
	{
		int n = PlayerPrefs.GetInt (s);
		PlayerPrefs.SetInt (s, n + 1);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Returns true when the count drops from 1 to 0, meaning the last game of that mode was
	/// deleted.
	/// </summary>
	static bool Decr(string s)
	{
		int n = PlayerPrefs.GetInt (s);
		PlayerPrefs.SetInt (s, n - 1);
		PlayerPrefs.Save ();
		return n == 1;
	}

	public static int npvp()
	{
		return PlayerPrefs.GetInt ("nbr_game_pvp");
	}
	public static int nai()
	{
		return PlayerPrefs.GetInt ("nbr_game_ai");
	}
	
	
	static string filePathNUM {
		get {
			return Application.persistentDataPath + "/checkers_num_.bin";
		}
	}
	
	static string filename (int uid)
	{
		return Application.persistentDataPath + "/checkers_data_" + uid + ".bin";
	}
	public static void delete (ReplayScript exActif)
	{
		if (exActif == null)
			return;
		int maxUID = globalUid ();
		File.Delete (filename (exActif.game.uid));
		
		// Shifts each later file down one slot. With files 0 to 4 and uid 2 deleted, 3 moves to 2
		// and 4 moves to 3, and decrUID then makes the count 4.
		for (int i = exActif.game.uid; i<maxUID - 1; i++) {
			File.Move (filename (i + 1), filename (i));
		}
		decrUID ();
		
		// Once no game of that mode remains, the home scene is loaded.
		if (exActif.game.pvp) {
			if(Decr("nbr_game_pvp"))
				LoadSceneScript.LoadLevel("home");
		}
		else {
			if(Decr("nbr_game_ai"))
				LoadSceneScript.LoadLevel("home");
		}
	}
	
	public static int globalUid ()
	{
		if (global_uid == 0) {
			if (File.Exists (filePathNUM)) {
				Stream saveFile = File.Open (filePathNUM, System.IO.FileMode.Open);
				readInt (saveFile, out global_uid);
				saveFile.Close ();
			} else
				global_uid = 0;
		}
		return global_uid;
	}
	
	public void incrUID ()
	{
		Debug.Log ("INCREMENTATION D'UID");
		globalUid ();
		// The new game gets the current count as its uid, then the count is increased and written
		// back.
		uid = global_uid++;
		
		Stream saveFile = File.Open (filePathNUM, System.IO.FileMode.Create);
		writeInt (saveFile, global_uid);
		saveFile.Close ();
	}
	
	public static void decrUID ()
	{
		globalUid ();
		global_uid--;
		
		Stream saveFile = File.Open (filePathNUM, System.IO.FileMode.Create);
		writeInt (saveFile, global_uid);
		saveFile.Close ();
	}
	
	public void save ()
	{
		if (pvp) {
			Incr("nbr_game_pvp");
		}
		else {
			Incr("nbr_game_ai");
		}
		
		string path = filename (this.uid);
		// FileMode.Create overwrites any earlier save with this uid.
		Stream saveFile = File.Open (path, System.IO.FileMode.Create);
		
		// The per-mode counter above is raised on every call, even when this uid was already saved
		// before.
		writeInt (saveFile, uid);
		writeLong (saveFile, date);
		writeInt (saveFile, moves.Count);
		for (int i=0; i<moves.Count; i++) {
			writeMove (saveFile, moves[i]);
		}
		
		writeInt (saveFile, aiLvl);
		writeBool (saveFile, playedWhite);
		writeBool (saveFile, whiteToPlay);
		writeFloat (saveFile, timeWhite);
		writeFloat (saveFile, timeBlack);
		writeFloat (saveFile, timeAddonWhite);
		writeFloat (saveFile, initialTime);
		for(int x=0; x<8; x++)
		{
			for(int y=0; y<8; y++)
			{
				writeInt(saveFile, (int)piecesColors[x][y]);
			}
		}
		
		writeBool (saveFile, pvp);
		saveFile.Close ();
	}
	
	private void writeMove (Stream fileStream, Move m)
	{
		writeInt (fileStream, m.x);
		writeInt (fileStream, m.y);
	}
	
	private void readMove (Stream fileStream, Move m)
	{
		readInt (fileStream, out m.x);
		readInt (fileStream, out m.y);
	}
	
	/// <summary>
	/// BitConverter uses the machine's byte order, so the files are read back with the same order.
	/// </summary>
	static void writeInt (Stream fileStream, int i)
	{
		byte[] intBytes = BitConverter.GetBytes (i);
		fileStream.Write (intBytes, 0, 4);
	}
	
	static void readInt (Stream fileStream, out int i)
	{
		byte[] intBytes = new byte[4];
		// The number of bytes actually read is not checked, so a short file leaves zero bytes in
		// the buffer.
		fileStream.Read (intBytes, 0, 4);
		i = BitConverter.ToInt32 (intBytes, 0);
	}
	
	private void writeLong (Stream fileStream, long l)
	{
		byte[] longBytes = BitConverter.GetBytes (l);
		fileStream.Write (longBytes, 0, 8);
	}
	
	private void readLong (Stream fileStream, out long l)
	{
		byte[] intBytes = new byte[8];
		fileStream.Read (intBytes, 0, 8);
		l = BitConverter.ToInt64 (intBytes, 0);
	}
	
	private void writeFloat (Stream fileStream, float l)
	{
		byte[] longBytes = BitConverter.GetBytes (l);
		fileStream.Write (longBytes, 0, 4);
	}
	
	private void readFloat (Stream fileStream, out float l)
	{
		byte[] intBytes = new byte[4];
		fileStream.Read (intBytes, 0, 4);
		l = BitConverter.ToSingle (intBytes, 0);
	}
	private void writeBool (Stream fileStream, bool i)
	{
		fileStream.WriteByte ((byte)(i ? 1 : 0));
	}

	private void readBool (Stream fileStream, out bool i)
	{
		byte[] intBytes = new byte[1];
		fileStream.Read (intBytes, 0, 1);
		// Only byte value 1 reads as true.
		i = (intBytes [0] == 1);
	}
}
