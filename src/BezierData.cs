/*
 * Plain data holders for curve paths. BezierControlData pairs one control point with a speed.
 * BezierPointData stores a path's id, type, speed and two to four points. BezierPathData collects
 * a growing list of points. No curve math happens here: the constructors fill the objects and
 * other code reads them.
 */
using UnityEngine;

public class BezierControlData {
	public Vector2 lerp;
	public float fish_speed;

	public BezierControlData(Vector2 lerp, float fish_speed) {
		this.lerp = lerp;
		this.fish_speed = fish_speed;
	}
}

public class BezierPointData {
	public Vector2 start;
	public Vector2 lerp1;
	public Vector2 lerp2;
	public Vector2 end;
	public float fish_speed;
	public int path_id;
	public int path_type;
	/// <summary>
	/// Each constructor sets this to how many of start, lerp1, lerp2 and end it filled (2, 3 or 4);
	/// points it was not given keep Vector2.zero.
	/// </summary>
	public int count;

	public BezierPointData(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 end) {
		this.start = start;
		this.end = end;
		this.fish_speed = fish_speed;
		this.path_id = path_id;
		this.path_type = path_type;
		this.count = 2;
	}

	public BezierPointData(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 lerp, Vector2 end) {
		this.start = start;
		this.lerp1 = lerp;
		this.end = end;
		this.fish_speed = fish_speed;
		this.path_id = path_id;
		this.path_type = path_type;
		this.count = 3;
	}

	public BezierPointData(int path_id, int path_type, float fish_speed, Vector2 start, Vector2 lerp1, Vector2 lerp2, Vector2 end) {
		this.start = start;
		this.lerp1 = lerp1;
		this.lerp2 = lerp2;
		this.end = end;
		this.fish_speed = fish_speed;
		this.path_id = path_id;
		this.path_type = path_type;
		this.count = 4;
	}
}

public class BezierPathData {
	/// <summary>
	/// Kept by hand: adding to points does not change this count.
	/// </summary>
	public int points_count;
	public System.Collections.Generic.List<Vector2> points;

	public BezierPathData() {
		points_count = 0;
		points = new System.Collections.Generic.List<Vector2>();
	}
}
