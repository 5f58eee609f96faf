/*
 * Empty model class with only a parameterless constructor.
 */
namespace Marine.ShipModelViewer
{
	public class DataSelectWindowModel
	{
		public DataSelectWindowModel()
		{

		}
	}
}
