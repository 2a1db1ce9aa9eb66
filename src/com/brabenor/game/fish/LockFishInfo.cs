/*
 * Holds the currently locked fish's id and kind, caching the id's hash whenever the id is set so
 * callers can compare hashes, such as against FISH_NULL_HASH.
 */
using com.brabenor.cmd_fish;
namespace com.brabenor.game.fish
{
	public class LockFishInfo
	{
		public const string FISH_NULL = "";
		public static int FISH_NULL_HASH = FISH_NULL.GetHashCode();

		public string fish_id {
			get {
				return fish_id_;
			}
			set {
				fish_id_ = value;
				// Assigning null throws here, since GetHashCode is called on the value.
				fish_id_hash_ = value.GetHashCode ();
			}
		}

		public int fish_id_hash
		{
			get{
				return fish_id_hash_;
			}	
		}
			
		public FishKind fish_kind;



		public void Reset()
		{
			fish_id = LockFishInfo.FISH_NULL;
			fish_kind = FishKind.FISH_KIND_COUNT;
		}

		public LockFishInfo(){
			fish_id = string.Empty;
			fish_kind = FishKind.FISH_KIND_COUNT;
		}

		private string fish_id_;
		private int fish_id_hash_;
	}
}
