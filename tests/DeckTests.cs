using System;
using System.Linq;
using Dominoes.Gameplay;
using DominoesHost.Scenes;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Dominoes.Tests
{
    public class DeckTests : IDisposable
    {
        public DeckTests()
        {
            NewProcess.Start();
        }

        public void Dispose()
        {
            Engine.Reset();
        }

        [Fact]
        public void DealTakesTilesOutOfTheDoubleSixSet()
        {
            var count = new GameObject("Count").AddComponent<Text>();
            var deck = new GameObject("Deck").AddComponent<Deck>();
            Build.Set(deck, "tileAmountInDeckText", count);

            deck.Init();

            Assert.Equal(28, deck.Tiles.Distinct().Count());
            Assert.All(deck.Tiles, t => Assert.InRange(t.y, 0, t.x));
            Assert.All(deck.Tiles, t => Assert.InRange(t.x, 0, 6));

            var opening = deck.DrawDouble();
            var hand = Enumerable.Range(0, 6).Select(_ => deck.Draw()).ToList();

            Assert.Equal(opening.x, opening.y);
            Assert.Equal(7, hand.Append(opening).Distinct().Count());
            Assert.DoesNotContain(opening, deck.Tiles);
            Assert.All(hand, t => Assert.DoesNotContain(t, deck.Tiles));
            Assert.Equal(21, deck.Tiles.Count);
            Assert.Equal("21", count.text);
        }
    }
}
