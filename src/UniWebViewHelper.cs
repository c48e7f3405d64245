using UnityEngine;

#pragma warning disable 1591

/// <summary>
/// UniWebView helper class.
/// </summary>
public class UniWebViewHelper {
	
	public static int screenHeight {
		get {
			return Screen.height;
		}
	}
	
	public static int screenWidth {
		get {
			return Screen.width;
		}
	}
	
	/// <summary>
	/// Always 1, so callers can treat screenWidth and screenHeight as final pixel sizes.
	/// </summary>
	public static int screenScale {
		get {
			return 1;
		}
	}
	
	/// <summary>
	/// Gets the streaming asset URL for path.
	/// </summary>
	/// <returns>The streaming asset UR.</returns>
	/// <param name="path">The path inside Application.streamingAssetsPath folder.</param>
	public static string streamingAssetURLForPath(string path) {
		return "file:///android_asset/" + path;
	}
}
