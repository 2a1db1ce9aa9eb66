using System;
using UnityEngine;

namespace com.brabenor.plugin
{
    /// <summary>
    /// Wrapper of the JPush push SDK. The SDK lives only on the device, so each call is logged.
    /// </summary>
    public static class JPush
    {
        public static void Init()
        {
            Debug.Log("JPush Init");
        }

        public static void SetAlias(string alias)
        {
            Debug.Log("JPush SetAlias:" + alias);
        }

        public static void AddLocalNotification(int builder_id, int notification_id, string title, string content, DateTime fire_time)
        {
            Debug.Log("JPush AddLocalNotification:" + builder_id + "," + notification_id + "," + title + "," + content + "," + fire_time);
        }

        public static void OnPause()
        {
            Debug.Log("JPush OnPause");
        }

        public static void OnResume()
        {
            Debug.Log("JPush OnResume");
        }
    }
}
