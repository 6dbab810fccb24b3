namespace Jalsato
{
	/// <summary>
	/// Kinds of package that Platform.IsLimited can be asked about (a restriction that only iOS
	/// has).
	/// </summary>
	public enum PackageType
	{
	}
}
