/*
 * Top-level response object. Each lifecycle phase is forwarded to the header and then the body.
 * parseEnd runs the body's onPreParseEnd and saves global data when caching is enabled and the
 * cache was updated. It then calls onParseEnd by name across the whole object graph.
 */
using System;
using UnityEngine;

[Serializable]
public class JSONuberData : JSONbase {
	
	public JSONresponseHeader		ResponseHeader;
	public JSONresponseBody			ResponseBody;
	
	public JSONuberData() {
	}

	/// <summary>
	/// The string must match the method name onParseEnd exactly, or the recursive call finds
	/// nothing to call.
	/// </summary>
	private static readonly string parceEndFuncName = "onParseEnd";

	public override void onPreLoadScene()
	{
		if(ResponseHeader != null) ResponseHeader.onPreLoadScene();
		if(ResponseBody != null) ResponseBody.onPreLoadScene();
	}
	
	public override void onLoadScene()
	{
		if(ResponseHeader != null) ResponseHeader.onLoadScene();
		if(ResponseBody != null) ResponseBody.onLoadScene();
	}

	public override void onPostLoadScene()
	{
		if(ResponseHeader != null) ResponseHeader.onPostLoadScene();
		if(ResponseBody != null) ResponseBody.onPostLoadScene();
	}
	
	//json読み込み自体が全て完了した後に呼ばれるパース終了処理
	public void parseEnd()
	{
		if(ResponseBody != null)
		{
			ResponseBody.onPreParseEnd();
		}
		// Saves only when caching is enabled and the cache has changed.
		if(GeneralResourceFile._enableCache && SystemGlobalData.instance.cache._isUpdated)
		{
			SystemGlobalData.save();
		}
		// Runs after onPreParseEnd, so the load entries have already done their pre-parse step.
		JSONdeserializer.recursivelyFunctionCall(this, parceEndFuncName);
	}
}
