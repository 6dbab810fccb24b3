/// <summary>
/// マザーベースの実績(プラント)データ。JSON のパース終了時に受け取り、シーンを読み込んだ後の
/// SceneMotherBase から参照する。
/// </summary>
public static class SceneMotherBaseData
{
	// 受け取った実績リスト(サーバーの並び順)
	public static JSONachieve_info[]	_achieveList = null ;

	// 実績リストを保存
	public static void createData( JSONachieve_info[] list )
	{
		if( list == null )
		{
			return ;
		}
		// Stores fresh copies rather than the objects passed in, so later changes to the caller's
		// objects don't reach what SceneMotherBase reads; a null list keeps the previous data.
		_achieveList = copyList( list ) ;
	}

	// JSON の値を別のオブジェクトにコピーする
	public static JSONachieve_info[] copyList( JSONachieve_info[] list )
	{
		JSONachieve_info[] copied = new JSONachieve_info[ list.Length ] ;
		for( int i = 0 ; i < list.Length ; i++ )
		{
			// A null entry stays null at the same index, so copied[i] always lines up with
			// list[i].
			if( list[i] == null )
			{
				continue ;
			}
			JSONachieve_info data = new JSONachieve_info() ;
			data.plant_sign		= list[i].plant_sign ;
			data.plant_no		= list[i].plant_no ;
			data.plant_name		= list[i].plant_name ;
			data.desc			= list[i].desc ;
			data.progress_desc	= list[i].progress_desc ;
			data.progress_type	= list[i].progress_type ;
			data.progress		= list[i].progress ;
			data.bonus			= list[i].bonus ;
			data.is_complete	= list[i].is_complete ;
			copied[i] = data ;
		}
		return copied ;
	}
}
