// Stand-in for the Adjust SDK's callback data (com.adjust.sdk): what the config's callbacks receive.
// The stand-in raises session and event success; attribution changes and failures never happen here.
namespace com.adjust.sdk
{
	public class AdjustEventSuccess
	{
		public string EventToken;
	}

	public class AdjustEventFailure
	{
	}

	public class AdjustSessionSuccess
	{
	}

	public class AdjustSessionFailure
	{
	}

	public class AdjustAttribution
	{
	}
}
