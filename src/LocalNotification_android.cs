/*
 * Calls a Java plugin class to schedule (sendNotification) and cancel (clearNotification) local
 * notifications. Every key scheduled is kept in a static list, so Clear cancels exactly those keys
 * and then empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Marine
{
	public class LocalNotification_android
	{
		static List<int> localNotificationKeyList = new List<int>();

		public static void Init(){
		}

		public static void SetNotification(CompleteType completeType, int id, string message, long delayTime, int badgeNo)
		{
			using(var pluginClass = new AndroidJavaClass("jp.milt.mynativeplugin.LocalNotification"))
			{
				// The delay in seconds is narrowed to int before it is passed to Java.
				int time = (int)delayTime;
				// The key combines the enum's hash code with the id. For a type whose underlying
				// value is 2 and id 15, the key is 20015.
				int tmpId = completeType.GetHashCode() * 10000 + id;
				localNotificationKeyList.Add(tmpId);
				pluginClass.CallStatic("sendNotification", time, tmpId, message);
			}
		}

		public static void Clear(){
			using(var pluginClass = new AndroidJavaClass("jp.milt.mynativeplugin.LocalNotification"))
			{
				for(int i = 0; i < localNotificationKeyList.Count; ++i)
				{
					pluginClass.CallStatic("clearNotification", localNotificationKeyList[i]);
				}
				localNotificationKeyList.Clear();
			}
		}
	}
}
