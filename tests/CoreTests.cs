// BigInt arithmetic and text, and StateFileManager saving a player state and reading it back.
using UnityEngine;
using Xunit;

public class CoreTests {
    [Fact]
    public void BigIntCarriesBorrowsComparesAndMultiplies() {
        var a = new BigInt(999999);
        a.Add(new BigInt(1));
        Assert.Equal(1, a.Get(1));
        Assert.Equal(0, a.Get(0));
        a.Sub(new BigInt(1));
        Assert.Equal(0, a.Get(1));
        Assert.Equal(999999, a.Get(0));
        Assert.True(new BigInt(1, 6).IsGreaterEqual(a));
        Assert.False(a.IsGreaterEqual(new BigInt(1, 6)));
        Assert.False(a.CheckAndSub(new BigInt(1, 6)));
        var b = new BigInt(2, 6);
        b.Mul(new BigInt(3, 6));
        Assert.Equal(6, b.Get(2));
        var c = new BigInt(5);
        c.Mul(0.5f);
        Assert.Equal(2, c.Get(0));
    }

    [Fact]
    public void SavedPlayerStateReadsBackAndShowsInTheDigitWindow() {
        using (var play = new Play()) {
            PlayerState state = new PlayerState { Stone = 1234, money = new BigInt(new[] { 567, 1234 }) };
            GameManager.Instance.p_state = state;
            StateFileManager.Instance.SavePlayerState(state);
            play.Restart();
            PlayerState back = GameManager.Instance.p_state;
            Assert.Equal(1234, back.Stone);
            Assert.Equal(state.UUID, back.UUID);
            Assert.Equal("1,234,000,567", Play.Strip(state.money.GetStr()));
        }
    }
}
