// Stand-in for the Adjust SDK's AdjustEvent (com.adjust.sdk): an event token with an optional revenue.
namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		public string eventToken;

		public double? Revenue { get; private set; }
		public string Currency { get; private set; }

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			Revenue = amount;
			Currency = currency;
		}
	}
}
