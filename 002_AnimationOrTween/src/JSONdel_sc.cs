/// <summary>
/// After the scene loads, destroys the JSON events through SystemJSONEvent.
/// </summary>
[System.Serializable]
public class JSONdel_sc : JSONbase
{
	public override void onPostLoadScene()
	{
		SystemJSONEvent.destroyJSONEvent();
	}
}
