/*
 * Holds one hand of cards and classifies it. It sorts the cards by rank, checks whether three
 * chosen cards sum to a multiple of ten, and ranks a three-card hand into a Deck category whose
 * sprite name is derived from the enum value. The array passed in is kept by reference and sorted
 * in place. The is_sorted flag lets GetDeck and GetPockersSorted sort lazily, once per SetPoker.
 * The deck checks read only the first three cards and rely on that sorted order.
 */
using System;
using System.Collections.Generic;
using com.brabenor.niuniu.protocal;
using Poker = com.brabenor.niuniu.common.Poker;
namespace com.brabenor.niuniu.common {
	public class PokerGroup {
		private Poker[] poker;
		private bool is_sorted;
		private int[] sort_index = new int[3];
		private int defalut_index2;
		private int defalut_index3;
		private Deck deck;

		//////////////////////////外部方法////////////////////////////

		public PokerGroup(Poker[] poker) {
			SetPoker(poker);
		}

		public void SetPoker(Poker[] poker) {
			this.poker = poker;
			is_sorted = false;
		}

		//恢复sortmanual的操作
		public void ClearSort() {
			sort_index[0] = 0;
			sort_index[1] = 1;
			sort_index[2] = 2;
		}
		//重新排序
		public void SortAutomatic() {
			// Bubble sort by rank, ascending; equal ranks keep their order and suits are not
			// compared. It also resets the manual index order to 0, 1, 2.
			ClearSort();
			for(int i =0;i < poker.Length-1;i++){
				for (int j = 0; j < poker.Length - 1-i; ++j){
					if(poker[j].value > poker[j + 1].value){
						Poker temp = poker[j];
						poker[j] = poker[j + 1];
						poker[j + 1] = temp;
					}
				}
			}
			is_sorted = true;
		}

		private void SortOthers(){
		}

		public void SortManual(int p1, int p2, int p3) {
		}


		public Poker[] GetPockers(){
			return poker;
		}

		public Poker[] GetPockersSorted(){
			if (!is_sorted) {
				SortAutomatic();
			}
			return poker;
		}

		public bool IsSpecialBull() {
			return false;
		}

		/// <summary>
		/// Any negative index rejects the hand. IsSpecialBull returns false, so the result comes
		/// from the point sum: K,5,5 gives 10+5+5 = 20, a bull, while 9,8,2 gives 19, not a bull.
		/// </summary>
		public bool IsBull(int p1, int p2, int p3) {
			if (p1 < 0 || p2 < 0 || p3 < 0) {
				return false;
			}
			if (IsSpecialBull()) {
				return true;
			}
			int sum1 = poker[p1].GetPoint();
			int sum2 = poker[p2].GetPoint();
			int sum3 = poker[p3].GetPoint();
			int sum = sum1 + sum2 + sum3;
			if (sum == 10 || sum == 20 || sum == 30) {
				return true;
			}
			return false;
		}

		public Deck GetDeck() {
			if(!is_sorted) {
				SortAutomatic();
			}
			// Checks run from strongest down. Tonghuashun is tested before Tonghua and Shunzi
			// because a suited straight also passes both of those.
			if (IsBaozi()) {
				return Deck.Baozi;
			}else if (IsTonghuashun()) {
				return Deck.TonghuaShun;
			}else if (IsTonghua()) {
				return Deck.Tonghua;
			}else if (IsShunzi()) {
				return Deck.Shunzi;
			}else if (IsDuizi()) {
				return Deck.Duizi;
			}else if (IsTonghuashun()) {
				return Deck.Baozi;
			}else if (IsBaoziSS()) {
				return Deck.BaoziSS;
			}else {
				return Deck.None;
			}
		}

		public enum Deck {
			None,
			Duizi,
			Shunzi,
			Tonghua,
			TonghuaShun,
			Baozi,
			BaoziSS,
		}

		//////////////////////////扩展方法////////////////////////////
		internal Poker GetPocker(int index) {
			// This only logs when index is at or past the end; the array access below still throws
			// in that case.
			if (index >= 0 && index >= poker.Length) {
				Debuger.Log(new NullReferenceException("GetPokerGroup " + index + " at " + poker.Length));
			}
			return poker[index];
		}

		internal int GetTotalNum(int[] arr) {
			int sum = 0;
			for (int i = 0; i < arr.Length; i++) {
				sum += poker[arr[i]].GetPoint();
			}
			return sum;
		}

		internal Poker[] GetPockers(int[] arr) {
			Poker[] pokers = new Poker[arr.Length];
			for (int i = 0; i < pokers.Length; i++) {
				pokers[i] = GetPocker(arr[i]);
			}
			return pokers;
		}

		internal int[] GetPockersArray(int start, int end) {
			// Returns the consecutive indices from start up to but not including end, e.g. (1, 4)
			// gives [1, 2, 3]. An end below start makes a negative size and throws.
			int size = end - start;
			int[] arr = new int[size];
			for (int i = 0; i < size; i++) {
				arr[i] = start + i;
			}
			return arr;
		}

		/////////////静态方法////////////////

		public static PokerGroup GetRandomPokerGroup(int size) {
			Poker[] pokers = new Poker[size];
			for (int i = 0; i < size; i++) {
				pokers[i] = Poker.GetRandomPoker();
			}
			return new PokerGroup(pokers);
		}

		public static PokerGroup GetPokerGroup(List<PayloadCard> list_card) {
			Poker[] cards = new Poker[list_card.Count];
			for (int i = 0; i < cards.Length; i++) {
				cards[i] = new Poker(list_card[i]);
			}
			return new PokerGroup(cards);
		}
		internal int[] GetSortIndex(){
			return sort_index;
		}

		/// <summary>
		/// Stores the caller's array itself and marks the hand sorted, so a later GetDeck or
		/// GetPockersSorted will not re-sort the cards.
		/// </summary>
		internal void SetSortIndex(int[] sort_list) {
			sort_index = sort_list;
			is_sorted = true;
		}

		public static string GetDeckSprite(Deck deck) {
			// The sprite number counts down from 10 as the enum value rises: None (0) gives
			// PZ_KP10, Duizi (1) gives PZ_KP09 and BaoziSS (6) gives PZ_KP04.
			if ((int)deck <= 10) {
				int dk = 10 - (int)deck;
				return "PZ_KP" + (dk < 10 ? "0" + dk : dk+"");
			}
			return "PZ_KP15";
		}

		private bool IsBaozi() {
			if(poker[0].value == poker[1].value && poker[0].value == poker[2].value) {
				return true;
			}
			return false;
		}

		private bool IsShunzi() {
			// Ace ranks 1, so after sorting A-Q-K appears as P_A, P_Q, P_K and is accepted as a
			// straight alongside runs such as 4-5-6.
			if(poker[0].value == Poker.Value.P_A && poker[1].value == Poker.Value.P_Q && poker[2].value == Poker.Value.P_K) {
				return true;
			}
			if((int)poker[0].value + 1 == (int)poker[1].value && (int)poker[0].value + 2 == (int)poker[2].value) {
				return true;
			}
			return false;
		}

		private bool IsTonghua() {
			if(poker[0].variety == poker[1].variety && poker[0].variety == poker[2].variety) {
				return true;
			}
			return false;
		}

		private bool IsTonghuashun() {
			return IsTonghua() && IsShunzi();
		}

		private bool IsDuizi() {
			// This works because sorting puts equal ranks next to each other; any adjacent equal
			// pair counts.
			for(int i = 0; i < poker.Length-1; i++) {
				if(poker[i].value == poker[i + 1].value) {
					return true;
				}
			}
			return false;
		}

		private bool IsBaoziSS() {
			// Matches only a 2, 3 and 5 in that sorted order whose three suits all differ.
			if (poker[0].value == Poker.Value.P_2 && poker[1].value == Poker.Value.P_3 && poker[2].value == Poker.Value.P_5 &&
			   poker[0].variety != poker[1].variety && poker[0].variety != poker[2].variety && poker[1].variety != poker[2].variety) {
				return true;
			}
			return false;
		}

		public string GetDeckString() {
			string str = null;
			Deck deck = GetDeck();
			switch (deck) {
			}
			return str;
		}

	}
}
