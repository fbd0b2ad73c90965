// The shipped tables through every CsvManager reader.
using Xunit;

public class DataTests {
    [Fact]
    public void EveryReaderReadsTheShippedTables() {
        using (var play = new Play()) {
            DairantoItem[] dairanto = CsvManager.ReadRaidItemDairanto();
            Assert.Equal(100, dairanto[0].stone);
            Assert.Equal(200, dairanto[0].count);
            // Row 36's price is 1,250,000, split across two limbs.
            BigInt price = CsvManager.ReadProductRelease()[36].value;
            Assert.Equal(1, price.Get(1));
            Assert.Equal(250000, price.Get(0));
            Assert.Equal(30, CsvManager.ReadMessage().Length);
            Assert.All(CsvManager.ReadExCharaList(), e => Assert.NotNull(e));
            Assert.All(CsvManager.ReadExCharaReinforce("ex_chara07"), e => Assert.NotNull(e));
            BossManageClass[] boss = CsvManager.ReadBossManage();
            // The boss table has at least 48 rows.
            Assert.NotNull(boss[47]);
            Assert.InRange(boss[0].max_small_count, 1, 99);
            Assert.All(CsvManager.ReadFarmLevelRelease(), l => Assert.NotNull(l));
            RaidList[] raid = CsvManager.ReadRaidList();
            // Raid weeks reach from the past to more than two years ahead, so a lookup for the
            // week now always finds a started row.
            Assert.True(raid[0].start < System.DateTime.Now && raid[raid.Length - 1].start > System.DateTime.Now.AddYears(2));
            Assert.All(CsvManager.ReadShopItemList(), e => Assert.NotNull(e));
            // Every tap shop item has k above 1, and every time item below has m above 30.
            Assert.All(CsvManager.ReadShopItemTap(), e => Assert.True(e.k > 1));
            Assert.All(CsvManager.ReadShopItemTime(), e => Assert.True(e.m > 30));
            Assert.All(CsvManager.ReadRaidItemSummon(), e => Assert.NotNull(e));
            // The bomb tables are read for kinds 1 to 6.
            for (int i = 1; i <= 6; i++) Assert.All(CsvManager.ReadRaidItemBomb(i), e => Assert.NotNull(e));
            Assert.NotNull(CsvManager.ReadGachaLevel()[0]);
            Assert.All(CsvManager.ReadGachaChara(), e => Assert.NotNull(e));
            // There are 47 prefecture names.
            Assert.Equal(47, CsvManager.ReadStrings("Prefecture/prefecture").Length);
            Assert.Equal(27, CsvManager.ReadArrangement("arrangement").Length);
            // Reinforce tables are read for chara01 to chara20, since "D2" pads the number to two
            // digits.
            for (int i = 1; i <= 20; i++) Assert.All(CsvManager.ReadCharaReinforce("chara" + i.ToString("D2")), c => Assert.NotNull(c));
        }
    }
}
