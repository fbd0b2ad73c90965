/*
 * Turns bundled CSV text assets into the game's lookup tables. Every reader goes through
 * LoadCsvRows, which drops the header row; each remaining line is then split on plain commas and
 * its fields are parsed by column position, so a field cannot hold a comma and a malformed number
 * throws from int.Parse or float.Parse. Large amounts are written as a mantissa and a power of ten
 * and become BigInt through StringToBigInt. Some tables place a row by its 1-based ID column and
 * others by row order. Most use a fixed array length, so a file with more rows or a larger ID than
 * the array throws, and unused slots stay null.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class CsvManager {
    /// <summary>
    /// Loads the text asset at a Resources path, given without extension, and returns every line
    /// after the first as a string. Peek returns -1 only at the end of the text, so the last line
    /// is still read.
    /// </summary>
    static ArrayList LoadCsvRows(string fileName) {
        TextAsset csvFile = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        StringReader reader = new StringReader(csvFile.text);
        ArrayList lines = new ArrayList();

        //1行目飛ばし
        reader.ReadLine();

        while (reader.Peek() > -1) {
            lines.Add(reader.ReadLine());
        }
        return lines;
    }

    /// <summary>
    /// Parses text like "1.5*10^12": the part before the separator becomes the float mantissa and
    /// the part after it the int exponent. BigInt(float, int) picks limb exponent/6, so limb 2 gets
    /// 1 and limb 1 gets the fraction as 500000, which is 1.5 x 10^12. Text without the separator
    /// leaves a single piece, and parts[1] throws.
    /// </summary>
    static BigInt StringToBigInt(string str) {
        string[] parts = str.Split(new string[] { "*10^" }, StringSplitOptions.RemoveEmptyEntries);
        return new BigInt(float.Parse(parts[0]), int.Parse(parts[1]));
    }

    //-------------メインで使う-------------------------------------------

    //メッセージボード
    public static string[] ReadMessage() {
        // Messages are addressed by 1-based ID into 30 slots, so an ID below 1 or above 30 throws.
        const int message_max = 30;
        string[] messages = new string[message_max];
        ArrayList lines = LoadCsvRows("Csv/Message/message");
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            string num = values[0];
            string content = values[1];
            int id = int.Parse(num) - 1;
            // The CSV stores line breaks as a literal backslash followed by n, and they become
            // real newlines here.
            messages[id] = content.Replace(@"\n", "\n");
        }
        return messages;
    }

    //キャラクター成長
    public static CharaReinforce[] ReadCharaReinforce(string fileName) {
        ArrayList lines = LoadCsvRows("Csv/CharaReinforce/" + fileName);
        // The array is sized from the row count, so the IDs in column 0 must run from 1 to the
        // number of rows. A gap leaves a null slot, and a larger ID throws.
        CharaReinforce[] reinforces = new CharaReinforce[lines.Count];
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int id = int.Parse(values[0]) - 1;
            BigInt release_price = StringToBigInt(values[1]);
            BigInt initial_price = StringToBigInt(values[2]);
            BigInt power_up = StringToBigInt(values[3]);
            float release_up = float.Parse(values[4]);
            int max_level = int.Parse(values[5]);
            reinforces[id] = new CharaReinforce(release_price, initial_price, power_up, release_up, max_level);
        }
        return reinforces;
    }

    //エクストラキャラリスト
    public static ExCharaList[] ReadExCharaList() {
        // Seven fixed slots, filled by the 1-based ID in column 0.
        ExCharaList[] lists = new ExCharaList[7];
        ArrayList lines = LoadCsvRows("Csv/ExCharaList/list");
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            string nums = values[0];
            string name = values[1];
            string desc = values[2];
            int num = int.Parse(nums) - 1;
            lists[num] = new ExCharaList(name, desc);
        }
        return lists;
    }

    //エクストラキャラ成長
    public static ExCharaReinforce[] ReadExCharaReinforce(string fileName) {
        // Five fixed slots, one per 1-based ID; an ID above 5 throws.
        ExCharaReinforce[] reinforces = new ExCharaReinforce[5];
        ArrayList lines = LoadCsvRows("Csv/ExCharaReinforce/" + fileName);
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int id = int.Parse(values[0]) - 1;
            int stone = int.Parse(values[1]);
            int x_attack = int.Parse(values[2]);
            reinforces[id] = new ExCharaReinforce(stone, x_attack);
        }
        return reinforces;
    }

    //ボスリスト
    public static BossManageClass[] ReadBossManage() {
        // Up to 255 bosses, placed by 1-based number. Rows need not be in order, and missing
        // numbers stay null.
        BossManageClass[] bosses = new BossManageClass[255];
        ArrayList lines = LoadCsvRows("Csv/Boss/boss");
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int num = int.Parse(values[0]) - 1;

            BigInt max_hp = StringToBigInt(values[1]);
            int reward = int.Parse(values[2]);
            int img_id = int.Parse(values[3]);
            int bg_back_id = int.Parse(values[4]);
            int bg_front_id = int.Parse(values[5]);
            int max_small_count = int.Parse(values[6]);
            BigInt small_hp = StringToBigInt(values[7]);

            bosses[num] = new BossManageClass(max_hp, reward, img_id, bg_back_id, bg_front_id, max_small_count, small_hp);
        }
        return bosses;
    }

    //商品リリース
    public static ProductRelease[] ReadProductRelease() {
        ArrayList lines = LoadCsvRows("Csv/Farm/jp_item");
        ProductRelease[] prod = new ProductRelease[lines.Count];

        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int num = int.Parse(values[0]) - 1;
            int level = int.Parse(values[1]);
            string name = values[2];
            BigInt value = StringToBigInt(values[3]);
            int value_stone = int.Parse(values[4]);
            int interval = int.Parse(values[5]);
            int reward = int.Parse(values[6]);
            // Columns 7 and 8, x and y, become half of x and 2000 minus half of y, using integer
            // division. For example, x 301 and y 500 give (150, 1750).
            Vector2 pos = new Vector2(int.Parse(values[7])/2, 2000-int.Parse(values[8])/2);
            string img_name = values[9];
            // Only the exact text "1" counts as a farm product; "true" or " 1" give false.
            bool is_farm = (values[10] == "1");

            prod[num] = new ProductRelease(level, name, value, value_stone, interval, reward, pos, img_name, is_farm);
        }
        return prod;
    }

    //ファームレベルリリース
    public static FarmLevelRelease[] ReadFarmLevelRelease() {
        const int maxi = 21;
        // 21 level slots, placed by 1-based number.
        FarmLevelRelease[] levels = new FarmLevelRelease[maxi];
        ArrayList lines = LoadCsvRows("Csv/Farm/jp_level");
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int num = int.Parse(values[0]) - 1;
            int battle_count = int.Parse(values[1]);
            BigInt value = StringToBigInt(values[2]);
            int stone_value = int.Parse(values[3]);

            levels[num] = new FarmLevelRelease(battle_count, value, stone_value);
        }
        return levels;
    }

    //レイドリストの読み込み
    static public RaidList[] ReadRaidList() {
        ArrayList lines = LoadCsvRows("Csv/Raid/event_time");
        // Raid entries keep file order rather than following an ID column. Column 0 goes through
        // DateTime.Parse, which follows the device's current culture.
        RaidList[] ra = new RaidList[lines.Count];

        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            string ev = values[0];
            string bo = values[1];
            
            DateTime date = DateTime.Parse(ev);
            int bossNo = int.Parse(bo);

            ra[i] = new RaidList(date, bossNo);
            i+=1;
        }

        return ra;
    }

    //ショップリストの読み込み
    static public ShopItemList[] ReadShopItemList()
    {
        // Two shop items, filled in row order; column 0 is never read, and a third row throws.
        ShopItemList[] shops = new ShopItemList[2];
        ArrayList lines = LoadCsvRows("Csv/BattleShop/list");
        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            
            string name = values[1];
            string desc = values[2];

            shops[i] = new ShopItemList(name, desc);
            i++;
        }

        return shops;
    }

    //ショップのタップの読み込み
    static public ShopItemTap[] ReadShopItemTap()
    {
        // Three tap entries in row order, reading the stone cost from column 1 and the tap
        // multiplier from column 2.
        ShopItemTap[] taps = new ShopItemTap[3];
        ArrayList lines = LoadCsvRows("Csv/BattleShop/tap");

        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int stone = int.Parse(values[1]);
            int k = int.Parse(values[2]);

            taps[i] = new ShopItemTap(stone, k);
            i++;
        }

        return taps;
    }

    //ショップの時間の読み込み
    static public ShopItemTime[] ReadShopItemTime()
    {
        // Five time entries in row order, with the same column layout as the tap table.
        ShopItemTime[] times = new ShopItemTime[5];
        ArrayList lines = LoadCsvRows("Csv/BattleShop/time");

        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            
            int stone = int.Parse(values[1]);
            int m = int.Parse(values[2]);

            times[i] = new ShopItemTime(stone, m);
            i++;
        }

        return times;
    }

    //召喚アイテムの読み込み
    static public SummonItem[] ReadRaidItemSummon()
    {
        // Three summon entries in row order: stone cost from column 1 and percent from column 2.
        SummonItem[] item = new SummonItem[3];
        ArrayList lines = LoadCsvRows("Csv/RaidItem/summon_item");

        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int stone = int.Parse(values[1]);
            int percent = int.Parse(values[2]);

            item[i] = new SummonItem(stone, percent);
            i++;
        }

        return item;
    }

    //計算機アイテムの呼び出し
    static public BombItem[] ReadRaidItemBomb(int num)
    {
        BombItem[] item = new BombItem[3];
        // The file name ends with the given number, so each num selects its own three-row table;
        // for example, 2 reads bomb_2.
        ArrayList lines = LoadCsvRows("Csv/RaidItem/bomb_" + num.ToString());

        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int stone = int.Parse(values[1]);
            int powerup = int.Parse(values[2]);
            int percent = int.Parse(values[3]);
            int damage = int.Parse(values[4]);

            item[i] = new BombItem(stone, powerup, percent, damage);
            i++;
        }

        return item;
    }

    //砥石アイテムの読み込み
    static public DairantoItem[] ReadRaidItemDairanto()
    {
        DairantoItem[] item = new DairantoItem[3];
        ArrayList lines = LoadCsvRows("Csv/RaidItem/dairanto");

        int i = 0;
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            int cost = int.Parse(values[1]);
            int num = int.Parse(values[2]);

            item[i] = new DairantoItem(cost, num);
            i++;
        }

        return item;
    }

//-------------ガチャで使う--------------------
    //ガチャのレベルリスト
    static public GachaLevel[] ReadGachaLevel() {
        // 100 level slots filled in row order; only the rows present are filled, and the rest stay
        // null.
        GachaLevel[] gacha = new GachaLevel[100];
        ArrayList lines = LoadCsvRows("Csv/Gacha/gacha_level");
        int i = 0;
        
        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });

            int count = int.Parse(values[1]);
            BigInt small = StringToBigInt(values[2]);
            BigInt middle = StringToBigInt(values[3]);
            BigInt large = StringToBigInt(values[4]);
            BigInt big = StringToBigInt(values[5]);

            gacha[i] = new GachaLevel(count, small, middle, large, big);
            i++;
        }

        return gacha;
    }

    //ガチャのキャラリスト
    static public GachaChara[] ReadGachaChara() {
        // Twenty character slots in row order. Rarity in column 4 is kept as text, while the points
        // to awaken go through StringToBigInt.
        GachaChara[] cgacha = new GachaChara[20];
        ArrayList lines = LoadCsvRows("Csv/Gacha/chara_list");
        int i = 0;

        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            
            string pre_names = values[1];
            string names = values[2];
            BigInt pt = StringToBigInt(values[3]);
            string rarity = values[4];
            float rate = float.Parse(values[5]);

            cgacha[i] = new GachaChara(pre_names, names, pt, rate, rarity);
            i++;
        }

        return cgacha;
    }

//-------------スクリプトやねんコールセンター--------------------
//一行目削ってエリアの文字列配列に変換
    static public string[] ReadStrings(string file) {
        // Returns column 1 of each data row, in file order, from any path under Csv; the result
        // length equals the row count.
        ArrayList lines = LoadCsvRows("Csv/" + file);
        string[] stri = new string[lines.Count];
        int i = 0;

        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            string str = values[1];
            stri[i] = str;
            i += 1;
        }

        return stri;
    }

//ファイル名入力とじゃあ何行やねん。
    static public string[] ReadRowStrings(string file) {
        // Returns whole data rows unsplit, so callers split the commas themselves.
        ArrayList lines = LoadCsvRows("Csv/" + file);
        string[] stri = new string[lines.Count];
        int i = 0;

        foreach (string line in lines) {
            stri[i] = line;
            i += 1;
        }

        return stri;
    }

    //配置の読み込み
    static public Vector3[] ReadArrangement(string filename) {
        // Reads positions from a Battle CSV. Unlike the other tables, the index column is used as
        // is, 0-based, and z is left at 0.
        ArrayList lines = LoadCsvRows("Csv/Battle/" + filename);
        Vector3[] vectors = new Vector3[lines.Count];

        foreach (string line in lines) {
            string[] values = line.Split(new[] { ',' });
            string x = values[1];
            string y = values[2];
            string numbers = values[0];
            int number = int.Parse(numbers);


            // A row numbered 0 fills the first slot, so the numbers must lie between 0 and the row
            // count minus one.
            vectors[number] = new Vector3(int.Parse(x), int.Parse(y));
        }

        return vectors;
    }
}
