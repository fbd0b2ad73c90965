// The shipped tables: the first start's resets and every CsvManager reader on them.
using Xunit;

public class DataTests {
    [Fact]
    public void FirstStartResetsFromTheTables() {
        using (var play = new Play()) {
            CharaState[] chara = CharaStateManager.Instance.chara;
            Assert.Equal(1, chara[0].limit);
            Assert.True(chara[0].calculated.IsGreaterEqual(new BigInt(1)));
            Assert.All(chara, c => Assert.Equal(c == chara[0] ? 1 : 0, c.limit));
            Assert.True(GameManager.Instance.GetAttack().IsGreaterEqual(new BigInt(1)));
            ProductRelease[] release = CsvManager.ReadProductRelease();
            ProductState[] product = ProductStateManager.Instance.product;
            Assert.Equal(107, release.Length);
            for (int i = 0; i < 107; i++) {
                bool free = release[i].value_stone == 0 && release[i].value.IsEqual(new BigInt());
                Assert.Equal(free ? 2 : 0, product[i].status);
            }
            Assert.Contains(product, p => p.status == 2);
            Assert.Equal(0, release[0].level);
            Assert.Equal(1, BossStateManager.Instance.boss_state.id);
            Assert.Equal(-1, BossStateManager.Instance.raid_boss_state.id);
        }
    }

    [Fact]
    public void EveryReaderReadsTheShippedTables() {
        using (var play = new Play()) {
            DairantoItem[] dairanto = CsvManager.ReadRaidItemDairanto();
            Assert.Equal(100, dairanto[0].stone);
            Assert.Equal(150, dairanto[0].count);
            BigInt price = CsvManager.ReadProductRelease()[36].value;
            Assert.Equal(1, price.Get(1));
            Assert.Equal(250000, price.Get(0));
            Assert.Equal(30, CsvManager.ReadMessage().Length);
            Assert.All(CsvManager.ReadExCharaList(), e => Assert.NotNull(e));
            Assert.All(CsvManager.ReadExCharaReinforce("ex_chara07"), e => Assert.NotNull(e));
            BossManageClass[] boss = CsvManager.ReadBossManage();
            Assert.NotNull(boss[47]);
            Assert.InRange(boss[0].max_small_count, 1, 99);
            Assert.All(CsvManager.ReadFarmLevelRelease(), l => Assert.NotNull(l));
            RaidList[] raid = CsvManager.ReadRaidList();
            Assert.True(raid[0].start < System.DateTime.Now && raid[raid.Length - 1].start > System.DateTime.Now.AddYears(2));
            Assert.All(CsvManager.ReadShopItemList(), e => Assert.NotNull(e));
            Assert.All(CsvManager.ReadShopItemTap(), e => Assert.True(e.k > 1));
            Assert.All(CsvManager.ReadShopItemTime(), e => Assert.True(e.m > 30));
            Assert.All(CsvManager.ReadRaidItemSummon(), e => Assert.NotNull(e));
            for (int i = 1; i <= 6; i++) Assert.All(CsvManager.ReadRaidItemBomb(i), e => Assert.NotNull(e));
            Assert.NotNull(CsvManager.ReadGachaLevel()[0]);
            Assert.All(CsvManager.ReadGachaChara(), e => Assert.NotNull(e));
            Assert.Equal(47, CsvManager.ReadStrings("Prefecture/prefecture").Length);
            Assert.Equal(27, CsvManager.ReadArrangement("arrangement").Length);
            for (int i = 1; i <= 20; i++) Assert.All(CsvManager.ReadCharaReinforce("chara" + i.ToString("D2")), c => Assert.NotNull(c));
        }
    }
}
