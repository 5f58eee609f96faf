/*
 * Sets up the GrowthPush client in Awake and requests a device token. Outside debug mode it picks
 * the Development or Production environment from IsProduction and tags non-production builds as
 * QA. Debug mode always uses the development identifiers and environment and sets a Development
 * tag.
 */
using VELBEVEX;
using UnityEngine;

namespace Marine
{
    public class GrowthPushManager : MonoBehaviour
    {

        private bool isTokenSent;

        private void Awake()
        {
            if (BasicConfig.Instance.IsDebugMode is false)
            {
                GrowthPush.GetInstance().Initialize("YOUR_GROWTHPUSH_APPLICATION_ID", "YOUR_GROWTHPUSH_CREDENTIAL_ID", BasicConfig.Instance.IsProduction is false ? GrowthPush.Environment.Development : GrowthPush.Environment.Production);
                GrowthPush.GetInstance().RequestDeviceToken("YOUR_PUSH_SENDER_ID");
                if (BasicConfig.Instance.IsProduction is false)
                {
                    GrowthPush.GetInstance().SetTag("QA", "true");
                }
            }
            else
            {
                GrowthPush.GetInstance().Initialize("YOUR_DEV_GROWTHPUSH_APPLICATION_ID", "YOUR_DEV_GROWTHPUSH_CREDENTIAL_ID", GrowthPush.Environment.Development);
                GrowthPush.GetInstance().RequestDeviceToken("YOUR_DEV_PUSH_SENDER_ID");
                GrowthPush.GetInstance().SetTag("Development", "true");
            }
        }
    }
}
