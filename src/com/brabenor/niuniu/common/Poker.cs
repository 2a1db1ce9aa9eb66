/*
 * Represents one playing card as a rank (ace = 1 up to king = 13) and one of four suits. A card
 * can be built directly, from a server card payload, or at random, and can be mapped to a point
 * value and a UI sprite name.
 */
using System;
using com.brabenor.niuniu.protocal;
using UnityEngine;

namespace com.brabenor.niuniu.common{
    public class Poker {
		public Value value;
		public Variety variety;
		private PayloadCard payloadCard;
		public enum Value:int {
			P_A = 1, P_2, P_3, P_4, P_5, P_6, P_7, P_8, P_9, P_10, P_J, P_Q, P_K,
		}

		public enum Variety:int {
			Spade, Heart, Flower, Diamond,
		}
		
		public Poker(Value value, Variety variety) {
			this.value = value;
			this.variety = variety;
		}

		/// <summary>
		/// Payload r is cast straight to the rank. Suit codes 0–3 map in reverse order to Diamond,
		/// Flower, Heart and Spade, and any other code leaves variety at its default, Spade.
		/// </summary>
		public Poker(PayloadCard payloadCard){
			value = (Value)payloadCard.r;
			int s = payloadCard.s;
			switch(s){
				case 0: variety = Variety.Diamond; break;
				case 1: variety = Variety.Flower; break;
				case 2: variety = Variety.Heart; break;
				case 3: variety = Variety.Spade; break;
			}
		}

		/// <summary>
		/// Jack, queen and king count 10 and every other rank counts its face value, e.g. P_Q gives
		/// 10 and P_7 gives 7.
		/// </summary>
		internal int GetPoint() {
            if ((int)value >= 11) {
                return 10;
            }
			return (int)value;
		}

		public override string ToString() {
			return variety + " " + value;
		}

		public static Poker GetRandomPoker() {
			// Unity's integer Range excludes its upper bound, so ranks 1–13 and suits 0–3 are
			// drawn.
			int val_num = UnityEngine.Random.Range(1, 14);
			int var_num = UnityEngine.Random.Range(0, 4);
			return new Poker((Value)val_num, (Variety)var_num);
		}

		/// <summary>
		/// 根据poker对象获取UI所对应的sprite
		/// </summary>
		/// <returns>The poker sprite.</returns>
		/// <param name="pocker">Pocker.</param>
		public static string GetPokerSprite(Poker pocker) {
			int val_num = (int)pocker.value;
			// Ranks are zero-padded to two digits, so a seven of hearts gives PZ_PR4_07 and a king
			// of spades gives PZ_PR3_13.
			string val_str = val_num < 10 ? "0" + val_num : val_num + "";
			switch (pocker.variety) {
				case Variety.Diamond:
					return "PZ_PR2_" + val_str;
				case Variety.Flower:
					return "PZ_PR1_" + val_str;
				case Variety.Heart:
					return "PZ_PR4_" + val_str;
				case Variety.Spade:
					return "PZ_PR3_" + val_str;
				default:
					return string.Empty;
			}
		}
	}
}
