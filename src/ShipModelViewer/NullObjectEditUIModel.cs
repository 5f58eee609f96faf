/*
 * Empty model class with only a parameterless constructor.
 */
namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標編集UIのデータ.
	/// </summary>
	public class NullObjectEditUIModel
	{
		public NullObjectEditUIModel()
		{

		}
	}
}
