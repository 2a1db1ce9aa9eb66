/*
 * Plain data for one bet option; AmountButton shows number_1-number_2 as its label, rate with an X
 * prefix, and reports id on click.
 */
using com.brabenor.tool;

namespace com.brabenor.FishRunning.config
{
    public class RateData
    {
        public string id;
        public int number_1;
        public int number_2;
        public int rate;
        public string fish_name1;
        public string fish_name2;
        public string fish_coin_name1;
        public string fish_coin_name2;

    }
}
