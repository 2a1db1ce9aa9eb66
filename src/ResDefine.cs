/// <summary>
/// Holds static shared animation definitions: two looping fish walk entries of 12 and 16 frames,
/// plus one single-frame looping entry, all with centred hotspots.
/// </summary>
public class ResDefine {
	public ResDefine ()
	{
	}
	
	public static ResAniDefine[] rFishWalkDef={new ResAniDefine(12,12.0f,new UnityEngine.Vector2(0.5f,0.5f),true),
		new ResAniDefine(16,16.0f,new UnityEngine.Vector2(0.5f,0.5f),true),
	};	
	public static  ResAniDefine rDiquanDef = new ResAniDefine(1,0.1f,new UnityEngine.Vector2(0.5f,0.5f),true);

}
