using UnityEngine;

/// <summary>
/// Fixed-point angles: 5760 units per full turn (16 per degree), measured in the game's view
/// space where y grows downward. Unity's z rotation turns the other way, so FixToUnity negates.
/// </summary>
public static class MathFix {

	const float kFixPerRadian = 5760f / (2f * Mathf.PI);

	public static int RadiansToFix( float radians ){
		return Mathf.RoundToInt( radians * kFixPerRadian );
	}

	public static int DegreesToFix( float degrees ){
		return Mathf.RoundToInt( degrees * 16f );
	}

	public static int FixToDegrees( int fix ){
		return Mathf.RoundToInt( fix / 16f );
	}

	public static float FixToUnity( int fix ){
		return -fix / 16f;
	}

	public static int UnityToFix( float degrees ){
		return Mathf.RoundToInt( -degrees * 16f );
	}

	public static float Sin( int fix ){
		return Mathf.Sin( fix / kFixPerRadian );
	}

	public static float Cos( int fix ){
		return Mathf.Cos( fix / kFixPerRadian );
	}

	/// <summary>
	/// Heading of the vector (x, y), wrapped into 0..5759; e.g. (0, 1) gives 1440.
	/// </summary>
	public static int Angle( float x, float y ){
		int fix = RadiansToFix( Mathf.Atan2( y, x ) );
		return fix < 0 ? fix + 5760 : fix % 5760;
	}

	public static int Angle( float x1, float y1, float x2, float y2 ){
		return Angle( x2 - x1, y2 - y1 );
	}

	public static int Lerp( int from, int to, float t ){
		return from + Mathf.RoundToInt( (to - from) * t );
	}
}
