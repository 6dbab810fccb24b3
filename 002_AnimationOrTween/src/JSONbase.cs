/*
 * Base for JSON-driven scene commands: parse fills public fields from a dictionary, and subclasses
 * override the empty hooks.
 */
using System.Collections;

[System.Serializable]
public class JSONbase
{
	public void parse(IDictionary d)
	{
		JSONdeserializer.deserilaize(this, d);
	}

	public virtual void onPreLoadScene()
	{
	}

	public virtual void onLoadScene()
	{
	}

	public virtual void onPostLoadScene()
	{
	}

	public virtual void onParseEnd()
	{
	}
}
