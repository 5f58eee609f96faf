// Stand-in for the SmartBeat crash-report SDK (SmartBeat.SmartBeat): keeps the user id and whether screenshots are allowed.
namespace SmartBeat
{
	public class SmartBeat
	{
		public static string UserId { get; private set; }

		public static bool IsScreenshotEnabled { get; private set; } = true;

		public static void setUserId(string userId)
		{
			UserId = userId;
		}

		public static void enableScreenshot()
		{
			IsScreenshotEnabled = true;
		}

		public static void disableScreenshot()
		{
			IsScreenshotEnabled = false;
		}
	}
}
