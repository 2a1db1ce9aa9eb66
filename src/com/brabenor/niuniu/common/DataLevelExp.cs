/*
 * Plain holder for a level, an exp amount and a float progress value, all public and set by the
 * constructor.
 */
namespace com.brabenor.niuniu.common {
	public class DataLevelExp {
		public int level;

		public int exp_get;

		public float exp_progress;
        public DataLevelExp(int level, int exp_get, float exp_progress)
        {
			this.level = level;
			this.exp_get = exp_get;
			this.exp_progress = exp_progress;
		}
	}
}
