/*
 * Friend model subtype used by sortie friend selection, with no members of its own.
 */
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Sally
{
	public class SallyFriendModel : FriendModel
	{
		public SallyFriendModel( FriendData data ) : base(data)
		{

		}
		public SallyFriendModel() : base()
		{
		}
	}
}
