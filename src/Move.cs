/*
 * Data for one move: the cell x and y, a 64-bit cancel value and the mover's color. The
 * constructor does not keep its rules argument.
 */
using System;

public class Move
{
    public int x;
    public int y;
    public UInt64 cancel;
    public Piece.Color color;
	
	public Move (Rules rules, int x, int y, UInt64 cancel, Piece.Color color)
	{
		this.x = x;
		this.y = y;
		this.cancel = cancel;
		this.color = color;
	}
	
	public Move () {
	}
}
