/// <summary>
/// アセットバンドルの暗号化: ダウンロードしたファイルは暗号化されたまま保存し、読み込み時に復号する
/// </summary>
public static class GeneralCrypter
{
	// 暗号化されたファイルを扱う (ダウンロードしたものをそのままローカルに保存する)
	public static bool _useCrypt = true;

	/// <summary>
	/// 復号; the cipher is not part of this code, so the bytes pass through unchanged (the game
	/// server stand-in serves plain bundles).
	/// </summary>
	public static byte[] decript( byte[] src )
	{
		return src;
	}
}
