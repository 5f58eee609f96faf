// Stand-in for the GrowthPush push-notification SDK (GrowthPush): records the app it was set up for, the sender id and the tags.
using System.Collections.Generic;

public class GrowthPush
{
	public enum Environment
	{
		Development,
		Production,
	}

	private static GrowthPush instance;

	public static GrowthPush GetInstance()
	{
		return instance ?? (instance = new GrowthPush());
	}

	public string ApplicationId { get; private set; }
	public string CredentialId { get; private set; }
	public Environment CurrentEnvironment { get; private set; }
	public string SenderId { get; private set; }
	public Dictionary<string, string> Tags { get; } = new Dictionary<string, string>();

	public void Initialize(string applicationId, string credentialId, Environment environment)
	{
		ApplicationId = applicationId;
		CredentialId = credentialId;
		CurrentEnvironment = environment;
	}

	public void RequestDeviceToken(string senderId)
	{
		SenderId = senderId;
	}

	public void SetTag(string name, string value)
	{
		Tags[name] = value;
	}
}
