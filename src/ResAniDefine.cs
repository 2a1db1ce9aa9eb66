/*
 * Bundles an animation's frame count, frames per second, hotspot and looping flag into one object.
 */
using UnityEngine;

public class ResAniDefine {
	public int frames_;
	public float fps_;
	public Vector2 hotspot_;
	public bool isLoop_;

	public ResAniDefine(int frames,float fps,Vector2 hotspot,bool is_loop)
	{
		frames_ = frames;
		fps_ = fps;
		hotspot_ = hotspot;
		isLoop_ = is_loop;
	}
}
