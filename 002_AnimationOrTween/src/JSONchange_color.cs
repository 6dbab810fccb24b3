/// <summary>
/// Pairs a second threshold with a color; JSONc_timer passes arrays of these to the colored timer.
/// </summary>
[System.Serializable]
public class JSONchange_color
{
	public int limit_sec;

	public JSON_common.JSONColor after_color;
}
