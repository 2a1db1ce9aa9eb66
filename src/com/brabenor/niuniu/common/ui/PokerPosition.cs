/*
 * Two card positions: deal is 0 and orign is 1.
 */
using com.brabenor.niuniu.common.ui;

namespace com.brabenor.niuniu.common.ui
{
    public enum PokerPosition
    {
        deal, orign
    }
}
