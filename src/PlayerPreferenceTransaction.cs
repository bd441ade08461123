/// <summary>
/// A plain data holder: an int val and a long spent.
/// </summary>
public class PlayerPreferenceTransaction
{
	public int val;
	public long spent;
}
