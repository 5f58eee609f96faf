namespace Marine
{
	/// <summary>
	/// Marks the resource assets that BasicAssets bundles (ship, crew, parts, country, ...).
	/// </summary>
	public interface IResourceCreater
	{
	}
}
