/// <summary>
/// Holds one boss event's cut settings; after parsing, cut_time is converted from milliseconds to
/// seconds, so the default -1 becomes -0.001.
/// </summary>
[System.Serializable]
public class JSONboss_event : JSONbase
{
	public enum TYPE
	{
		START,
		SKILL,
		ATTACK,
		ACE,
		FRIEND,
		DAMAGE,
		WIN,
		LOSE
	}

	public int type;

	public string cut_name;

	public int cut_time = -1;

	public int camera_type = -1;

	public int effect_type = -1;

	public float _cut_timef;

	public override void onParseEnd()
	{
		_cut_timef = (float)cut_time * 0.001f;
	}
}
