using UnityEngine;

/// <summary>
/// The fish swimming behind the lobby; ReFishAnim starts each one's swim clip over.
/// </summary>
public class MenuFishAnim : MonoBehaviour
{
	[SerializeField]
	private Animation[] fishes;

	public void ReFishAnim()
	{
		foreach (Animation fish in fishes)
		{
			if (fish)
			{
				fish.Stop();
				fish.Play();
			}
		}
	}
}
