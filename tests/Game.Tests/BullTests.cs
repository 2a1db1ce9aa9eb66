using System.Collections.Generic;
using System.Linq;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.protocal;
using Xunit;
using V = com.brabenor.niuniu.common.Poker.Value;
using S = com.brabenor.niuniu.common.Poker.Variety;

namespace Game.Tests
{
	// The hand rules of the bull table's client: Poker (points, suits from the wire, sprites) and PokerGroup (sorting, deck kinds, bull).
	public class BullRuleTests
	{
		static PokerGroup Hand(params (V v, S s)[] cards) { return new PokerGroup(cards.Select(c => new Poker(c.v, c.s)).ToArray()); }

		[Fact]
		public void DeckKindsOfThreeCards()
		{
			Assert.Equal(PokerGroup.Deck.Baozi, Hand((V.P_7, S.Spade), (V.P_7, S.Heart), (V.P_7, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.TonghuaShun, Hand((V.P_6, S.Heart), (V.P_4, S.Heart), (V.P_5, S.Heart)).GetDeck());
			Assert.Equal(PokerGroup.Deck.TonghuaShun, Hand((V.P_K, S.Flower), (V.P_A, S.Flower), (V.P_Q, S.Flower)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Tonghua, Hand((V.P_2, S.Spade), (V.P_J, S.Spade), (V.P_9, S.Spade)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Shunzi, Hand((V.P_3, S.Spade), (V.P_5, S.Heart), (V.P_4, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Shunzi, Hand((V.P_Q, S.Spade), (V.P_K, S.Heart), (V.P_A, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Duizi, Hand((V.P_9, S.Spade), (V.P_K, S.Heart), (V.P_9, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.BaoziSS, Hand((V.P_5, S.Spade), (V.P_2, S.Heart), (V.P_3, S.Diamond)).GetDeck());
			// K-A-2 is no straight; 2-3-5 needs three suits to be the special hand, and in one suit it is a flush.
			Assert.Equal(PokerGroup.Deck.None, Hand((V.P_K, S.Spade), (V.P_A, S.Heart), (V.P_2, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.None, Hand((V.P_5, S.Spade), (V.P_2, S.Spade), (V.P_3, S.Diamond)).GetDeck());
			Assert.Equal(PokerGroup.Deck.Tonghua, Hand((V.P_5, S.Heart), (V.P_2, S.Heart), (V.P_3, S.Heart)).GetDeck());
			Assert.Equal(PokerGroup.Deck.None, Hand((V.P_2, S.Spade), (V.P_7, S.Heart), (V.P_K, S.Flower)).GetDeck());
		}

		[Fact]
		public void DecksCompareByKindAndCardsByValue()
		{
			var ladder = new[] { PokerGroup.Deck.None, PokerGroup.Deck.Duizi, PokerGroup.Deck.Shunzi, PokerGroup.Deck.Tonghua,
				PokerGroup.Deck.TonghuaShun, PokerGroup.Deck.Baozi, PokerGroup.Deck.BaoziSS };
			for (int i = 1; i < ladder.Length; i++) Assert.True(ladder[i - 1] < ladder[i]);
			Assert.Equal("PZ_KP10", PokerGroup.GetDeckSprite(PokerGroup.Deck.None));
			Assert.Equal("PZ_KP09", PokerGroup.GetDeckSprite(PokerGroup.Deck.Duizi));
			Assert.Equal("PZ_KP05", PokerGroup.GetDeckSprite(PokerGroup.Deck.Baozi));
			// Sorting is by value only, the ace lowest, and reorders the hand's own array.
			var g = Hand((V.P_K, S.Spade), (V.P_A, S.Heart), (V.P_7, S.Diamond));
			Poker[] cards = g.GetPockers();
			Assert.Same(cards, g.GetPockersSorted());
			Assert.Equal(new[] { V.P_A, V.P_7, V.P_K }, cards.Select(c => c.value));
		}

		[Fact]
		public void BullIsThreeCardsSummingToTens()
		{
			var g = Hand((V.P_K, S.Spade), (V.P_Q, S.Heart), (V.P_J, S.Diamond), (V.P_3, S.Spade), (V.P_7, S.Heart));
			Assert.True(g.IsBull(0, 1, 2));    // faces count ten: 30
			Assert.True(g.IsBull(0, 3, 4));    // 10 + 3 + 7
			Assert.False(g.IsBull(1, 2, 3));   // 23
			Assert.False(g.IsBull(-1, 1, 2));
			Assert.False(Hand((V.P_A, S.Spade), (V.P_2, S.Heart), (V.P_3, S.Diamond)).IsBull(0, 1, 2));
		}

		[Fact]
		public void CardsFromTheWire()
		{
			var g = PokerGroup.GetPokerGroup(new List<PayloadCard> { new PayloadCard(0, 13), new PayloadCard(1, 1), new PayloadCard(2, 10), new PayloadCard(3, 7) });
			Poker[] c = g.GetPockers();
			Assert.Equal(new[] { S.Diamond, S.Flower, S.Heart, S.Spade }, c.Select(p => p.variety));
			Assert.Equal(new[] { V.P_K, V.P_A, V.P_10, V.P_7 }, c.Select(p => p.value));
			Assert.Equal(new[] { "PZ_PR2_13", "PZ_PR1_01", "PZ_PR4_10", "PZ_PR3_07" }, c.Select(Poker.GetPokerSprite));
		}
	}
}
