using UnityEngine;

/// <summary>
/// Bridge to the game's Android activity for updating the installed APK.
/// </summary>
public static class ApkInterface
{
    /// <summary>
    /// Hands the APK link to the activity, which downloads and installs it.
    /// </summary>
    public static void UpdateAPK(string url)
    {
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activity.Call("updateAPK", url);
            }
        }
    }
}
