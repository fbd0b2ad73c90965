// BigInt arithmetic.
using Xunit;

public class CoreTests {
    [Fact]
    public void BigIntCarriesBorrowsComparesAndMultiplies() {
        var a = new BigInt(999999);
        a.Add(new BigInt(1));
        // 999,999 + 1 carries into limb 1, so each limb holds values up to 999,999.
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
        // 2×10⁶ × 3×10⁶ = 6×10¹², which is 6 in limb 2.
        Assert.Equal(6, b.Get(2));
        var c = new BigInt(5);
        c.Mul(0.5f);
        // 5 × 0.5 = 2.5, and the limb keeps 2.
        Assert.Equal(2, c.Get(0));
        // 999,999,999,999 x 1.5 = 1,499,999,999,998.5: each limb's product is exact.
        var d = new BigInt(999999, 6);
        d.Add(new BigInt(999999));
        d.Mul(1.5f);
        Assert.Equal(new[] { 999998, 499999, 1 }, new[] { d.Get(0), d.Get(1), d.Get(2) });
    }
}
