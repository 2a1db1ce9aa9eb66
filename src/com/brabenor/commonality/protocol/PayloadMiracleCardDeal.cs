/*******
* 伪文件：Payload_MiracleCardDeal.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 点击挂卡结果
    /// </summary>
    [System.Serializable]
    public class PayloadMiracleCardDeal : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// Values are parsed from card_type strings by name through Enum.Parse, which is
        /// case-sensitive, so only "S", "R" and "N" are accepted.
        /// </summary>
        public enum Raity
        {
            S,
            R,
            N
        }
        public bool result;
        /// <summary>
        /// Stays null unless the response contains "deck".
        /// </summary>
        public DataBouns[] deck;
        public DataBouns[] card;
        public Raity[] raities;
        public PayloadUserMoney user_money;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PayloadMiracleCardDeal()
        {
        }

        /// <summary>
        /// result, card, card_type and user_money are required, and deck is optional. raities lines
        /// up with card by index only when the server sends both lists with the same length.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (dic.ContainsKey("deck"))
            {
                List<object> objs = dic["deck"] as List<object>;
                deck = new DataBouns[objs.Count];
                for (int i = 0; i < objs.Count; i++)
                {
                    deck[i] = new DataBouns(objs[i] as string);
                }
            }
            List< object> cards = dic["card"] as List<object>;
            card = new DataBouns[cards.Count];
            for (int i = 0; i < card.Length; i++) {
                card[i] = new DataBouns((string)(cards[i]));
            }
            List<object> types = dic["card_type"] as List<object>;
            raities = new Raity[types.Count];
            for (int i = 0; i < raities.Length; i++)
            {
                // Enum.Parse throws ArgumentException for a name that is not a Raity member.
                raities[i] =(Raity)Enum.Parse(typeof(Raity),(string) types[i]) ;
            }
             user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the deck position of card[index] by matching the last type segment and the
        /// number, ignoring the first segment. For example, card "x:gold:10" matches deck entry
        /// "y:gold:10". A miss also returns 0, which cannot be told apart from a match at position
        /// 0. deck must be non-null.
        /// </summary>
        internal int GetBounsIndex(int index)
        {
            for (int i = 0; i < deck.Length;i++ )
            {
                if (deck[i].GetRealType().Equals(card[index].GetRealType()) && deck[i].GetNumber().Equals(card[index].GetNumber()))
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
