using UnityEngine;
using System.IO;

/// <summary>
/// UniWebView Extension which contains some helper functions.
/// </summary>
public class UniWebViewHelper {

	/// <summary>
	/// Gets URL to the file in the Android streaming assets folder.
	/// </summary>
	/// <returns>
	/// The URL.
	/// </returns>
	/// <param name='path'>
	/// File path relative to the streaming assets folder.
	/// </param>
	static public string streamingAssetURLForPath(string path)
	{
		// The path is appended unchanged; no separator is added or removed. Android serves bundled
		// streaming assets under this file URL.
		return "file:///android_asset/" + path;
	}
	
	/// <summary>
	/// Gets the screen height, in pixel.
	/// </summary>
	static public int screenHeight
	{
		get{
			// Reads Screen on every access, so the value follows the current resolution.
			return Screen.height;
		}
	}
	
	/// <summary>
	/// Gets the screen width, in pixel.
	/// </summary>
	static public int screenWidth
	{
		get{
			return Screen.width;
		}
	}
}
