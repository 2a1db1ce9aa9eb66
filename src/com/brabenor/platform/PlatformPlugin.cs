/*
 * Forwards game calls for login, payment, user data, events, configuration, exit and quit to one
 * Java object through Unity's Android bridge, passing each argument string unchanged. The public
 * facade only delegates to the nested Android class, which holds that Java object in a static
 * field shared by every call. InitApp must run first, because it alone creates the object; every
 * other call dereferences the field and throws NullReferenceException while it is still null.
 * Methods returning string hand back the Java method's string result.
 */
using System;
using UnityEngine;

namespace com.brabenor.platform
{
    public static class PlatformPlugin
    {

        /// <summary>
        /// Logs the argument through Unity's console before delegating, so initialization is
        /// visible in device logs.
        /// </summary>
        public static void InitApp(string jt,string classname)
        {
            Debug.Log("Platform Init:" + jt);
            Android.InitApp(jt,classname);
        }
        public static void Pay(string jt)
        {
            Android.Pay(jt);
        }
        public static void Login(string jt)
        {
            Android.Login(jt);

        }

        public static void Logout(string jt)
        {
            Android.Logout(jt);
        }


        public static void Exit(string jt)
        {
            Android.Exit(jt);
        }

        public static string PayPrepare(string jt)
        {
            return Android.PayPrepare(jt);
        }

        public static void SetUserData(string jt)
        {
            Android.SetUserData(jt);
        }

        public static string GetUserData(string jt)
        {
            return Android.GetUserData(jt);
        }
        public static void Event(string jt){
            Android.Event(jt);
        }
        public static string GetPlatformConfig()
        {
            return Android.GetPlatformConfig();
        }

        public static void MoreGame(string jt)
        {
            Android.MoreGame(jt);
        }
        public static void Quit(string jt)
        {
            Android.Quit(jt);
        }
        private static class Android
        {
            private static AndroidJavaObject platform;
            private static string log;

            /// <summary>
            /// Creates the Java object only while the field is null, so a second InitApp with a
            /// different class name still reuses the first object.
            /// </summary>
            private static AndroidJavaObject InitPlatform(string classname)
            {
                if (platform == null)
                {
                    platform = new AndroidJavaObject(classname);
                }
                return platform;
            }

            private static AndroidJavaObject GetPlatform()
            {

                return platform;
            }
            public static String GetLog()
            {
                return log;
            }
            public static void InitApp(string json,string classname)
            {
                // This local shadows the static field but holds the same cached instance.
                AndroidJavaObject platform = InitPlatform(classname);
                // The current Unity activity is looked up on each InitApp and passed as the Java
                // method's first argument, ahead of the JSON string.
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                platform.Call("InitApp", activity, json);
            }

            public static string PayPrepare(string json)
            {
                AndroidJavaObject platform = GetPlatform();
               // Call<string> converts the Java method's String return into a C# string.
               return platform.Call<string>("PayPrepare", json);
            }

            /// <summary>
            /// Unlike Pay and PayPrepare this reads the field directly, with the same result: a
            /// null reference before InitApp.
            /// </summary>
            public static void Login(string str)
            {
                platform.Call("Login", str);
            }

            public static void Logout(string str)
            {
                platform.Call("Logout", str);

            }

            public static void Pay(string str)
            {
                AndroidJavaObject platform = GetPlatform();
                platform.Call("Pay", str);
            }

            public static void Exit(string str)
            {
                platform.Call("Exit", str);
            }

            public static void SetUserData(string str)
            {
                platform.Call("SetUserData", str);
            }
            public static void MoreGame(String str)
            {
                platform.Call("MoreGame", str);
            }
            public static void Quit(String str)
            {
                platform.Call("Quit", str);
            }
            public static string GetUserData(string str)
            {
                return platform.Call<string>("GetUserData", str);
            }
            public static string GetPlatformConfig()
            {
                // The Java method invoked is named GetConfig and receives no arguments.
                return platform.Call<string>("GetConfig");
            }
            public static void Event(string str)
            {
                platform.Call("Event", str);
            }

        }
    }
}
