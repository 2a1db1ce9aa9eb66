/*
 * Holds the slot game's shared state and fixed tables in a lazily created singleton. The grid is 5
 * columns by 3 lines. It also holds the bet settings, auto-spin flag, current player and last spin
 * result, which SlotClient reads and writes between requests.
 */
namespace com.brabenor.game.slot.game
{
    public class SlotData
    {
        private static SlotData slotdata_manager;

        private SlotData()
        {}

        /// <summary>
        /// Creates the instance on first access; after that every caller shares the same object
        /// until the process ends.
        /// </summary>
        public static SlotData Instance{
            get{
                if(slotdata_manager==null){
                    slotdata_manager=new SlotData();
                }
                return slotdata_manager;
            }
        }

        public const int column = 5;
        public const int line=3;

        public const int tile_type_count = 9;
        public const int type_any = 8;
        public const float rolltime=0.79999995f;
        public const float rollInterval = 0.1f;

        public bool can_roll=true;

        /// <summary>
        /// Nine rows, one per tile type (tile_type_count), with seven columns each. The first three
        /// columns are zero in every row, and the last row, type_any, is nonzero only in its final
        /// two columns.
        /// </summary>
        public int[,] mul_table = new int[,] 
                    {
                          { 0, 0, 0, 2, 5, 20, 30 } ,
                          { 0, 0, 0, 3, 10, 40, 60 } ,
                          { 0, 0, 0, 5, 15, 60, 90 } ,
                          { 0, 0, 0, 7, 20, 100, 150 } ,
                          { 0, 0, 0, 10, 30, 160, 240 } ,
                          { 0, 0, 0, 15, 40, 200, 300 } ,
                          { 0, 0, 0, 20, 80, 400, 600 } ,
                          { 0, 0, 0, 50, 200, 1000, 1500 } ,
                          { 0, 0, 0, 0, 0, 2000, 3000 } 
                     };
		public int all_people_mul = 50;

        public int all_weapon_mul = 15;

     	//x轴为column,y轴为line,values为标涂的tile位置
        public readonly int[,] bingo_lines = { { 1, 1, 1, 1, 1 } ,
                   { 0, 0, 0, 0, 0 },
                   { 2, 2, 2, 2, 2 } ,
                   { 0, 1, 2, 1, 0 } ,
                   { 2, 1, 0, 1, 2 } ,
                   { 0, 0, 1, 0, 0 } ,
                   { 2, 2, 1, 2, 2 } ,
                   { 1, 2, 2, 2, 1 },
                   { 1, 0, 0, 0, 1 }
        };

        /// <summary>
        /// Equals the number of rows in bingo_lines. Each row gives the line index (0–2) hit in
        /// each of the 5 columns; for example, {0,1,2,1,0} dips to the bottom line in the middle
        /// column.
        /// </summary>
        public readonly int bet_lines_count = 9;
        /// <summary>
        /// The spin cost is bet_lines_count times the entry at BetSingleIndex, for example 9 × 500
        /// = 4500 at index 2.
        /// </summary>
        public int[] bet_single_array = { 100, 200, 500, 1000, 2000, 5000, 10000 };

        private int bet_single_index;
        private bool autoSpin;

        /// <summary>
        /// No range check is done, so only 0–6 index bet_single_array without throwing.
        /// </summary>
        public int BetSingleIndex
        {
            get
            {
                return bet_single_index;
            }
            set
            {
                bet_single_index = value;
            }
        }

        public bool AutoSpin
        {
            get
            {
                return autoSpin;
            }
            set
            {
                autoSpin = value;
            }
        }

        private SlotPlayer player;
        public SlotPlayer GetPlayer()
        {
            return player;
        }

        public void SetPlayer(SlotPlayer player)
        {
            this.player = player;
        }

        /// <summary>
        /// Set by SlotClient.ResponseSlotResult and read later by StartDefen to apply the payout.
        /// </summary>
        private SlotResult slot_result;

        public SlotResult GetSetSlotResult
        {
            set
            {
                slot_result = value;
            }
            get
            {
                return slot_result;
            }
        }

    }
}
