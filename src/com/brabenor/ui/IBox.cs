/*
 * Contract for UI objects that are torn down through one Destroy call.
 */
namespace com.brabenor.ui
{
	public interface IBox
	{
		void Destroy();
	}
}
