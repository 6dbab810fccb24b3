/// <summary>
/// Plain parsed data for a confirm prompt: a type, the confirm message, and the positive and
/// negative texts.
/// </summary>
[System.Serializable]
public class JSONconfirm
{
	public int type;

	public string confirm_msg;

	public string positive_msg;

	public string negative_msg;
}
