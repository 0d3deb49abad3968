/// <summary>
/// Score data to be stored in the save file.
/// </summary>
[System.Serializable]
public class ScoreData
{
	public int BestScore;
	
	public ScoreData()
	{
		
	}
	
	/// <summary>
	/// Zeroes the personal best, so any later positive score becomes the new best.
	/// </summary>
	public void Reset()
	{
		BestScore = 0;
	}
}
