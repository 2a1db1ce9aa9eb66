/*
 * Nine anchor positions numbered 0 to 8, going from the right column through the center to the
 * left.
 */
namespace com.brabenor.ui
{
	public enum TestPlace
	{
		RIGHT_TOP = 0,
		RIGHT_CENTER = 1,
		RIGHT_DOWN = 2,
		CENTER_TOP = 3,
		CENTER = 4,
		CENTER_DOWN = 5,
		LEFT_TOP = 6,
		LEFT_CENTER = 7,
		LEFT_DOWN = 8,
	}
}
