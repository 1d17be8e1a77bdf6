/*
 * Holds a fixed set of KeyedInt values in readonly fields and can hand them out as one sorted
 * array, built on the first request. The constructor creates the slots from pairs of integer
 * literals. GetSortedKeys collects keys through EnumerateKeys, orders them with CompareKeys, and
 * caches the array under a lock so that concurrent first calls build it only once. A Dirty flag is
 * stored alongside, but nothing here reads it. TypeComparer decides recursively whether two
 * reflection Type objects count as equivalent, unwrapping by-ref, pointer, array and generic
 * types.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 键值表
/// </summary>
internal sealed partial class KeyTable
{
    /// <summary>
    /// The KeySlot fields are readonly, so they can be set only in their declaration or in a
    /// constructor; once construction ends, no code can point a slot at a different KeyedInt.
    /// </summary>
    public readonly KeyedInt KeySlot001;
    public readonly KeyedInt KeySlot002;
    public readonly KeyedInt KeySlot003;
    public readonly KeyedInt KeySlot004;
    public readonly KeyedInt KeySlot005;
    public readonly KeyedInt KeySlot006;
    public readonly KeyedInt KeySlot007;
    public readonly KeyedInt KeySlot008;
    public readonly KeyedInt KeySlot009;
    public readonly KeyedInt KeySlot010;
    public readonly KeyedInt KeySlot011;
    public readonly KeyedInt KeySlot012;
    public readonly KeyedInt KeySlot013;
    public readonly KeyedInt KeySlot014;
    public readonly KeyedInt KeySlot015;
    public readonly KeyedInt KeySlot016;
    public readonly KeyedInt KeySlot017;
    public readonly KeyedInt KeySlot018;
    public readonly KeyedInt KeySlot019;
    public readonly KeyedInt KeySlot020;
    public readonly KeyedInt KeySlot021;
    public readonly KeyedInt KeySlot022;
    public readonly KeyedInt KeySlot023;
    public readonly KeyedInt KeySlot024;
    public readonly KeyedInt KeySlot025;
    public readonly KeyedInt KeySlot026;
    public readonly KeyedInt KeySlot027;
    public readonly KeyedInt KeySlot028;
    public readonly KeyedInt KeySlot029;
    public readonly KeyedInt KeySlot030;
    public readonly KeyedInt KeySlot031;
    public readonly KeyedInt KeySlot032;
    public readonly KeyedInt KeySlot033;
    public readonly KeyedInt KeySlot034;
    public readonly KeyedInt KeySlot035;
    public readonly KeyedInt KeySlot036;
    public readonly KeyedInt KeySlot037;
    public readonly KeyedInt KeySlot038;
    public readonly KeyedInt KeySlot039;
    public readonly KeyedInt KeySlot040;
    public readonly KeyedInt KeySlot041;
    public readonly KeyedInt KeySlot042;
    public readonly KeyedInt KeySlot043;
    public readonly KeyedInt KeySlot044;
    public readonly KeyedInt KeySlot045;
    public readonly KeyedInt KeySlot046;
    public readonly KeyedInt KeySlot047;
    public readonly KeyedInt KeySlot048;
    public readonly KeyedInt KeySlot049;
    public readonly KeyedInt KeySlot050;
    public readonly KeyedInt KeySlot051;
    public readonly KeyedInt KeySlot052;
    public readonly KeyedInt KeySlot053;
    public readonly KeyedInt KeySlot054;
    public readonly KeyedInt KeySlot055;
    public readonly KeyedInt KeySlot056;
    public readonly KeyedInt KeySlot057;
    public readonly KeyedInt KeySlot058;
    public readonly KeyedInt KeySlot059;
    public readonly KeyedInt KeySlot060;
    public readonly KeyedInt KeySlot061;
    public readonly KeyedInt KeySlot062;
    public readonly KeyedInt KeySlot063;
    public readonly KeyedInt KeySlot064;
    public readonly KeyedInt KeySlot065;
    public readonly KeyedInt KeySlot066;
    public readonly KeyedInt KeySlot067;
    public readonly KeyedInt KeySlot068;
    public readonly KeyedInt KeySlot069;
    public readonly KeyedInt KeySlot070;
    public readonly KeyedInt KeySlot071;
    public readonly KeyedInt KeySlot072;
    public readonly KeyedInt KeySlot073;
    public readonly KeyedInt KeySlot074;
    public readonly KeyedInt KeySlot075;
    public readonly KeyedInt KeySlot076;
    public readonly KeyedInt KeySlot077;
    public readonly KeyedInt KeySlot078;
    public readonly KeyedInt KeySlot079;
    public readonly KeyedInt KeySlot080;
    public readonly KeyedInt KeySlot081;
    public readonly KeyedInt KeySlot082;
    public readonly KeyedInt KeySlot083;
    public readonly KeyedInt KeySlot084;
    public readonly KeyedInt KeySlot085;
    public readonly KeyedInt KeySlot086;
    public readonly KeyedInt KeySlot087;
    public readonly KeyedInt KeySlot088;
    public readonly KeyedInt KeySlot089;
    public readonly KeyedInt KeySlot090;
    public readonly KeyedInt KeySlot091;
    public readonly KeyedInt KeySlot092;
    public readonly KeyedInt KeySlot093;
    public readonly KeyedInt KeySlot094;
    public readonly KeyedInt KeySlot095;
    public readonly KeyedInt KeySlot096;
    public readonly KeyedInt KeySlot097;
    public readonly KeyedInt KeySlot098;
    public readonly KeyedInt KeySlot099;
    public readonly KeyedInt KeySlot100;
    public readonly KeyedInt KeySlot101;
    /// <summary>
    /// Backing field for Dirty; it starts false, as bool fields do by default.
    /// </summary>
    private bool dirty;
    public readonly KeyedInt KeySlot102;
    public readonly KeyedInt KeySlot103;
    public readonly KeyedInt KeySlot104;
    public readonly KeyedInt KeySlot105;
    public readonly KeyedInt KeySlot106;
    public readonly KeyedInt KeySlot107;
    public readonly KeyedInt KeySlot108;
    public readonly KeyedInt KeySlot109;
    public readonly KeyedInt KeySlot110;
    public readonly KeyedInt KeySlot111;
    public readonly KeyedInt KeySlot112;
    public readonly KeyedInt KeySlot113;
    public readonly KeyedInt KeySlot114;
    public readonly KeyedInt KeySlot115;
    public readonly KeyedInt KeySlot116;
    public readonly KeyedInt KeySlot117;
    public readonly KeyedInt KeySlot118;
    public readonly KeyedInt KeySlot119;
    public readonly KeyedInt KeySlot120;
    public readonly KeyedInt KeySlot121;
    public readonly KeyedInt KeySlot122;
    public readonly KeyedInt KeySlot123;
    public readonly KeyedInt KeySlot124;
    public readonly KeyedInt KeySlot125;
    public readonly KeyedInt KeySlot126;
    public readonly KeyedInt KeySlot127;
    public readonly KeyedInt KeySlot128;
    public readonly KeyedInt KeySlot129;
    public readonly KeyedInt KeySlot130;
    public readonly KeyedInt KeySlot131;
    public readonly KeyedInt KeySlot132;
    public readonly KeyedInt KeySlot133;
    public readonly KeyedInt KeySlot134;
    public readonly KeyedInt KeySlot135;
    public readonly KeyedInt KeySlot136;
    public readonly KeyedInt KeySlot137;
    public readonly KeyedInt KeySlot138;
    public readonly KeyedInt KeySlot139;
    public readonly KeyedInt KeySlot140;
    public readonly KeyedInt KeySlot141;
    public readonly KeyedInt KeySlot142;
    public readonly KeyedInt KeySlot143;
    public readonly KeyedInt KeySlot144;
    public readonly KeyedInt KeySlot145;
    public readonly KeyedInt KeySlot146;
    public readonly KeyedInt KeySlot147;
    public readonly KeyedInt KeySlot148;
    public readonly KeyedInt KeySlot149;
    public readonly KeyedInt KeySlot150;
    public readonly KeyedInt KeySlot151;
    public readonly KeyedInt KeySlot152;
    public readonly KeyedInt KeySlot153;
    public readonly KeyedInt KeySlot154;
    public readonly KeyedInt KeySlot155;
    public readonly KeyedInt KeySlot156;
    public readonly KeyedInt KeySlot157;
    public readonly KeyedInt KeySlot158;
    public readonly KeyedInt KeySlot159;
    public readonly KeyedInt KeySlot160;
    public readonly KeyedInt KeySlot161;
    public readonly KeyedInt KeySlot162;
    public readonly KeyedInt KeySlot163;
    public readonly KeyedInt KeySlot164;
    public readonly KeyedInt KeySlot165;
    public readonly KeyedInt KeySlot166;
    public readonly KeyedInt KeySlot167;
    public readonly KeyedInt KeySlot168;
    public readonly KeyedInt KeySlot169;
    public readonly KeyedInt KeySlot170;
    /// <summary>
    /// Cache for GetSortedKeys: null until the first call, after which that same array is returned
    /// by later calls.
    /// </summary>
    private KeyedInt[] sortedKeys;
    public readonly KeyedInt KeySlot171;
    public readonly KeyedInt KeySlot172;
    public readonly KeyedInt KeySlot173;
    public readonly KeyedInt KeySlot174;
    public readonly KeyedInt KeySlot175;
    public readonly KeyedInt KeySlot176;
    public readonly KeyedInt KeySlot177;
    public readonly KeyedInt KeySlot178;
    public readonly KeyedInt KeySlot179;
    public readonly KeyedInt KeySlot180;
    public readonly KeyedInt KeySlot181;
    public readonly KeyedInt KeySlot182;
    public readonly KeyedInt KeySlot183;
    public readonly KeyedInt KeySlot184;
    public readonly KeyedInt KeySlot185;
    public readonly KeyedInt KeySlot186;
    public readonly KeyedInt KeySlot187;
    public readonly KeyedInt KeySlot188;
    public readonly KeyedInt KeySlot189;
    public readonly KeyedInt KeySlot190;
    public readonly KeyedInt KeySlot191;
    public readonly KeyedInt KeySlot192;
    public readonly KeyedInt KeySlot193;
    public readonly KeyedInt KeySlot194;
    public readonly KeyedInt KeySlot195;
    public readonly KeyedInt KeySlot196;
    public readonly KeyedInt KeySlot197;
    public readonly KeyedInt KeySlot198;
    public readonly KeyedInt KeySlot199;
    public readonly KeyedInt KeySlot200;
    public readonly KeyedInt KeySlot201;
    public readonly KeyedInt KeySlot202;
    public readonly KeyedInt KeySlot203;
    public readonly KeyedInt KeySlot204;
    public readonly KeyedInt KeySlot205;
    public readonly KeyedInt KeySlot206;
    public readonly KeyedInt KeySlot207;
    public readonly KeyedInt KeySlot208;
    public readonly KeyedInt KeySlot209;
    public readonly KeyedInt KeySlot210;
    public readonly KeyedInt KeySlot211;
    public readonly KeyedInt KeySlot212;
    public readonly KeyedInt KeySlot213;

    /// <summary>
    /// 构造键值数据
    /// </summary>
    public KeyTable()
    {
        // The slots are assigned in an order unrelated to their field numbers, so find a slot by
        // its name: neighbouring lines here are not neighbouring fields.
        KeySlot018 = new KeyedInt(-1725766430, 11);
        KeySlot103 = new KeyedInt(436026445, 5);
        KeySlot165 = new KeyedInt(901764373, 11);
        KeySlot059 = new KeyedInt(781897880, 7);
        KeySlot032 = new KeyedInt(-2033597740, 3);
        KeySlot170 = new KeyedInt(1938906161, 11);
        KeySlot119 = new KeyedInt(1040280401, 7);
        KeySlot014 = new KeyedInt(672088145, 11);
        KeySlot020 = new KeyedInt(-237921307, 11);
        KeySlot036 = new KeyedInt(-1072958970, 1);
        KeySlot116 = new KeyedInt(-969464273, 5);
        KeySlot051 = new KeyedInt(-1887180715, 11);
        KeySlot213 = new KeyedInt(-623895211, 11);
        KeySlot052 = new KeyedInt(-718407780, 11);
        KeySlot099 = new KeyedInt(1240825202, 5);
        KeySlot105 = new KeyedInt(-1580595956, 11);
        KeySlot050 = new KeyedInt(-1960824588, 11);
        KeySlot110 = new KeyedInt(-821058859, 11);
        KeySlot152 = new KeyedInt(-909312056, 11);
        KeySlot047 = new KeyedInt(650842412, 11);
        KeySlot004 = new KeyedInt(-1311360072, 11);
        KeySlot028 = new KeyedInt(1534636880, 5);
        KeySlot164 = new KeyedInt(-1765618455, 4);
        KeySlot003 = new KeyedInt(1082990689, 11);
        KeySlot173 = new KeyedInt(-784447515, 11);
        KeySlot060 = new KeyedInt(-264642173, 11);
        KeySlot066 = new KeyedInt(-1480989037, 11);
        KeySlot017 = new KeyedInt(-1868189898, 11);
        KeySlot016 = new KeyedInt(563215910, 11);
        KeySlot054 = new KeyedInt(734353456, 9);
        KeySlot162 = new KeyedInt(-767071613, 11);
        KeySlot042 = new KeyedInt(-675565720, 11);
        KeySlot158 = new KeyedInt(967794084, 4);
        KeySlot156 = new KeyedInt(-11254814, 11);
        KeySlot177 = new KeyedInt(-652067564, 11);
        KeySlot061 = new KeyedInt(-821522372, 11);
        KeySlot045 = new KeyedInt(2033946314, 11);
        KeySlot104 = new KeyedInt(1794076120, 11);
        KeySlot063 = new KeyedInt(-1705587523, 11);
        KeySlot112 = new KeyedInt(-446246508, 11);
        KeySlot174 = new KeyedInt(808105263, 3);
        KeySlot074 = new KeyedInt(-562708728, 11);
        KeySlot189 = new KeyedInt(1062223665, 11);
        KeySlot121 = new KeyedInt(612763346, 11);
        KeySlot209 = new KeyedInt(254765384, 11);
        KeySlot072 = new KeyedInt(-903914299, 5);
        KeySlot046 = new KeyedInt(452629616, 11);
        KeySlot184 = new KeyedInt(-376170511, 7);
        KeySlot077 = new KeyedInt(2111382678, 11);
        KeySlot065 = new KeyedInt(358737508, 11);
        KeySlot026 = new KeyedInt(-2085831020, 2);
        KeySlot133 = new KeyedInt(553639057, 11);
        KeySlot001 = new KeyedInt(-589129447, 11);
        KeySlot126 = new KeyedInt(-1959217048, 11);
        KeySlot055 = new KeyedInt(1689070345, 11);
        KeySlot082 = new KeyedInt(566200097, 11);
        KeySlot178 = new KeyedInt(-1566811714, 11);
        KeySlot120 = new KeyedInt(825072011, 11);
        KeySlot002 = new KeyedInt(-1510991249, 5);
        KeySlot187 = new KeyedInt(1474389434, 11);
        KeySlot144 = new KeyedInt(-2018336494, 4);
        KeySlot151 = new KeyedInt(658921143, 11);
        KeySlot080 = new KeyedInt(-439430998, 11);
        KeySlot113 = new KeyedInt(-166239420, 11);
        KeySlot145 = new KeyedInt(530279059, 11);
        KeySlot204 = new KeyedInt(-1396706813, 5);
        KeySlot139 = new KeyedInt(-11236843, 4);
        KeySlot195 = new KeyedInt(-1840272450, 11);
        KeySlot027 = new KeyedInt(9731285, 11);
        KeySlot068 = new KeyedInt(-1130288650, 11);
        KeySlot041 = new KeyedInt(2034338472, 11);
        KeySlot039 = new KeyedInt(1293136488, 11);
        KeySlot008 = new KeyedInt(-1195001443, 11);
        KeySlot100 = new KeyedInt(-278727620, 5);
        KeySlot130 = new KeyedInt(-655666490, 11);
        KeySlot157 = new KeyedInt(1900996508, 11);
        KeySlot182 = new KeyedInt(-1738732560, 11);
        KeySlot106 = new KeyedInt(-557911082, 11);
        KeySlot073 = new KeyedInt(-234108387, 11);
        KeySlot033 = new KeyedInt(1311133623, 5);
        KeySlot038 = new KeyedInt(-798674313, 5);
        KeySlot087 = new KeyedInt(768222571, 11);
        KeySlot011 = new KeyedInt(1573206374, 11);
        KeySlot171 = new KeyedInt(1989954409, 11);
        KeySlot043 = new KeyedInt(1606936701, 11);
        KeySlot111 = new KeyedInt(-1089153365, 5);
        KeySlot198 = new KeyedInt(505977439, 11);
        KeySlot163 = new KeyedInt(1105882666, 3);
        KeySlot090 = new KeyedInt(-1684070585, 11);
        KeySlot101 = new KeyedInt(545384363, 11);
        KeySlot181 = new KeyedInt(954570356, 4);
        KeySlot075 = new KeyedInt(-990062717, 11);
        KeySlot141 = new KeyedInt(-1436079429, 11);
        KeySlot148 = new KeyedInt(1478716226, 4);
        KeySlot078 = new KeyedInt(1637807248, 10);
        KeySlot064 = new KeyedInt(1956640954, 11);
        KeySlot190 = new KeyedInt(-1831539253, 11);
        KeySlot088 = new KeyedInt(1817142098, 11);
        KeySlot096 = new KeyedInt(1342478831, 11);
        KeySlot117 = new KeyedInt(-982972537, 11);
        KeySlot142 = new KeyedInt(-1174580263, 5);
        KeySlot167 = new KeyedInt(892017192, 11);
        KeySlot202 = new KeyedInt(951676099, 11);
        KeySlot044 = new KeyedInt(-2053956200, 11);
        KeySlot207 = new KeyedInt(1019705897, 1);
        KeySlot147 = new KeyedInt(390669491, 11);
        KeySlot029 = new KeyedInt(-413352529, 4);
        KeySlot208 = new KeyedInt(478853670, 11);
        KeySlot160 = new KeyedInt(1823922764, 11);
        KeySlot137 = new KeyedInt(-639284677, 5);
        KeySlot188 = new KeyedInt(-1156465867, 11);
        KeySlot118 = new KeyedInt(31899370, 5);
        KeySlot197 = new KeyedInt(-2026405940, 5);
        KeySlot200 = new KeyedInt(1061523315, 11);
        KeySlot211 = new KeyedInt(-1063681739, 11);
        KeySlot115 = new KeyedInt(1985693667, 4);
        KeySlot193 = new KeyedInt(947581704, 11);
        KeySlot159 = new KeyedInt(1479071367, 5);
        KeySlot114 = new KeyedInt(1425591212, 11);
        KeySlot085 = new KeyedInt(-1302198755, 11);
        KeySlot013 = new KeyedInt(752260978, 5);
        KeySlot169 = new KeyedInt(2062939179, 11);
        KeySlot102 = new KeyedInt(360841383, 3);
        KeySlot131 = new KeyedInt(1400420662, 11);
        KeySlot183 = new KeyedInt(646233399, 11);
        KeySlot199 = new KeyedInt(1051788225, 11);
        KeySlot005 = new KeyedInt(-1428876158, 11);
        KeySlot134 = new KeyedInt(-1860676301, 4);
        KeySlot109 = new KeyedInt(915889408, 11);
        KeySlot180 = new KeyedInt(192041067, 11);
        KeySlot012 = new KeyedInt(-1189920923, 11);
        KeySlot083 = new KeyedInt(1227558444, 11);
        KeySlot155 = new KeyedInt(1671362913, 11);
        KeySlot122 = new KeyedInt(-16822404, 11);
        KeySlot084 = new KeyedInt(1611817653, 7);
        KeySlot108 = new KeyedInt(327493574, 11);
        KeySlot166 = new KeyedInt(-77997647, 11);
        KeySlot161 = new KeyedInt(-1272328567, 11);
        KeySlot124 = new KeyedInt(-1659900386, 5);
        KeySlot056 = new KeyedInt(393938703, 11);
        KeySlot030 = new KeyedInt(1771480866, 4);
        KeySlot010 = new KeyedInt(2047709156, 11);
        KeySlot140 = new KeyedInt(-968001462, 5);
        KeySlot040 = new KeyedInt(315834184, 11);
        KeySlot125 = new KeyedInt(1953858545, 4);
        KeySlot136 = new KeyedInt(2044967862, 11);
        KeySlot031 = new KeyedInt(2044029250, 8);
        KeySlot132 = new KeyedInt(-23982290, 11);
        KeySlot186 = new KeyedInt(1650933300, 11);
        KeySlot129 = new KeyedInt(-665101779, 11);
        KeySlot175 = new KeyedInt(-2122591362, 5);
        KeySlot212 = new KeyedInt(845577298, 11);
        KeySlot035 = new KeyedInt(-302560208, 5);
        KeySlot037 = new KeyedInt(670505151, 11);
        KeySlot024 = new KeyedInt(842166543, 11);
        KeySlot176 = new KeyedInt(2119961690, 5);
        KeySlot023 = new KeyedInt(1389439941, 11);
        KeySlot206 = new KeyedInt(-826605877, 11);
        KeySlot062 = new KeyedInt(189356197, 11);
        KeySlot057 = new KeyedInt(-944140247, 11);
        KeySlot067 = new KeyedInt(-694352939, 11);
        KeySlot093 = new KeyedInt(998550452, 5);
        KeySlot034 = new KeyedInt(1292596802, 4);
        KeySlot021 = new KeyedInt(1235322660, 11);
        KeySlot203 = new KeyedInt(655781266, 11);
        KeySlot069 = new KeyedInt(669353096, 11);
        KeySlot196 = new KeyedInt(-623813524, 0);
        KeySlot123 = new KeyedInt(1277262029, 11);
        KeySlot095 = new KeyedInt(1734362896, 11);
        KeySlot153 = new KeyedInt(739091841, 11);
        KeySlot192 = new KeyedInt(-1230965784, 3);
        KeySlot089 = new KeyedInt(-1678088038, 7);
        KeySlot076 = new KeyedInt(995351599, 11);
        KeySlot149 = new KeyedInt(-566829799, 5);
        KeySlot025 = new KeyedInt(-1288058741, 11);
        KeySlot107 = new KeyedInt(310420482, 5);
        KeySlot091 = new KeyedInt(943709303, 11);
        KeySlot191 = new KeyedInt(1781852556, 11);
        KeySlot127 = new KeyedInt(-1044475929, 11);
        KeySlot138 = new KeyedInt(-1246817522, 5);
        KeySlot143 = new KeyedInt(-1376904870, 11);
        KeySlot172 = new KeyedInt(500582786, 11);
        KeySlot086 = new KeyedInt(227305121, 2);
        KeySlot053 = new KeyedInt(1016089603, 4);
        KeySlot179 = new KeyedInt(2101891917, 11);
        KeySlot185 = new KeyedInt(642355484, 11);
        KeySlot022 = new KeyedInt(2072615634, 5);
        KeySlot097 = new KeyedInt(-1361942680, 11);
        KeySlot049 = new KeyedInt(-1238544988, 4);
        KeySlot070 = new KeyedInt(1713520790, 5);
        KeySlot058 = new KeyedInt(-611820969, 3);
        KeySlot019 = new KeyedInt(-2014616159, 11);
        KeySlot154 = new KeyedInt(-454448750, 5);
        KeySlot146 = new KeyedInt(1363873306, 11);
        KeySlot048 = new KeyedInt(-1454336552, 11);
        KeySlot081 = new KeyedInt(1141601765, 11);
        KeySlot071 = new KeyedInt(-147482516, 5);
        KeySlot128 = new KeyedInt(-974431982, 11);
        KeySlot194 = new KeyedInt(664814867, 11);
        KeySlot168 = new KeyedInt(953395925, 11);
        KeySlot201 = new KeyedInt(-1402810986, 11);
        KeySlot092 = new KeyedInt(727789049, 11);
        KeySlot079 = new KeyedInt(2097880555, 7);
        KeySlot006 = new KeyedInt(1354739417, 11);
        KeySlot009 = new KeyedInt(563472202, 11);
        KeySlot094 = new KeyedInt(951965886, 11);
        KeySlot210 = new KeyedInt(-362054276, 11);
        KeySlot015 = new KeyedInt(1298942093, 5);
        KeySlot007 = new KeyedInt(-1383057638, 5);
        KeySlot150 = new KeyedInt(1011450778, 11);
        KeySlot135 = new KeyedInt(-920184300, 11);
        KeySlot205 = new KeyedInt(359233808, 11);
        KeySlot098 = new KeyedInt(-1480031899, 11);
    }

    /// <summary>
    /// A plain read/write flag with no side effects; setting it neither rebuilds nor clears the
    /// sortedKeys cache.
    /// </summary>
    public bool Dirty
    {
        get { return dirty; }
        set { dirty = value; }
    }

    /// <summary>
    /// 获取排序后的全部键值
    /// </summary>
    public KeyedInt[] GetSortedKeys()
    {
        // The first check takes no lock, so once the array exists, callers return it without
        // contending for the lock.
        if (sortedKeys == null)
        {
            // Locks on the KeyTable instance itself, so any other code that locks the same object
            // waits on this build and blocks it in turn.
            lock (this)
            {
                // The second check runs inside the lock: a thread that waited while another built
                // the array finds it set and does not build it again.
                if (sortedKeys == null)
                {
                    // 256 is only the starting capacity: the list grows if EnumerateKeys yields
                    // more, and any unused capacity is dropped by ToArray.
                    List<KeyedInt> keys = new List<KeyedInt>(256);
                    // Nothing here filters duplicates or nulls, so whatever EnumerateKeys yields
                    // is passed to CompareKeys and ends up in the array.
                    foreach (KeyedInt key in EnumerateKeys())
                    {
                        keys.Add(key);
                    }
                    // List.Sort with the CompareKeys comparison is not stable, so keys that
                    // CompareKeys ranks as equal may come out in any relative order.
                    keys.Sort(CompareKeys);
                    // ToArray copies into an array sized exactly to the key count, and the field
                    // is assigned only after sorting completes, so it goes straight from null to
                    // the finished array.
                    sortedKeys = keys.ToArray();
                }
            }
        }
        // Callers receive the cached array itself, not a copy, so writing into its elements
        // changes what later calls return.
        return sortedKeys;
    }
}

/// <summary>
/// 类型比较
/// </summary>
internal static class TypeComparer
{
    /// <summary>
    /// 判断两个类型是否等价
    /// </summary>
    public static bool AreTypesEquivalent(Type first, Type second)
    {
        // Identical Type objects, or two nulls, are equivalent at once; typeof(int) against
        // typeof(int) returns true here with no further checks.
        if (first == second)
        {
            return true;
        }

        // With exactly one side null the types cannot match, and returning here keeps the IsByRef
        // and later calls from running on null.
        if (first == null || second == null)
        {
            return false;
        }

        // By-ref types (the type of a ref or out parameter, such as int&) match only other by-ref
        // types with equivalent element types; ref int against ref long recurses into int against
        // long and returns false.
        if (first.IsByRef)
        {
            if (!second.IsByRef)
            {
                return false;
            }

            // Recursing on the element types compares nested wrappers too: ref int[] against ref
            // long[] unwraps the by-ref, then the array, then compares int with long.
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }

        // Here first is not by-ref, so a by-ref second can never match; returning here keeps the
        // array and generic checks below from comparing a by-ref type with a plain one.
        if (second.IsByRef)
        {
            return false;
        }

        // Pointers follow the by-ref rule: both sides must be pointers, then the pointed-to types
        // are compared. int* against int** recurses to int against int*, which fails at the
        // pointer check one level down.
        if (first.IsPointer)
        {
            if (!second.IsPointer)
            {
                return false;
            }

            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }

        // This mirrors the by-ref case: a pointer on one side only is a mismatch.
        if (second.IsPointer)
        {
            return false;
        }

        // Arrays must agree in rank before their element types are compared: int[] against int[,]
        // has ranks 1 and 2 and returns false, while int[][] against int[][] recurses into int[]
        // and then int.
        if (first.IsArray)
        {
            if (!second.IsArray)
            {
                return false;
            }

            if (first.GetArrayRank() != second.GetArrayRank())
            {
                return false;
            }

            // Element types go through the full rules, so arrays of generics or of pointers are
            // checked the same way as top-level types.
            return AreTypesEquivalent(first.GetElementType(), second.GetElementType());
        }

        if (second.IsArray)
        {
            return false;
        }

        // For two constructed generics the type arguments are compared pair by pair:
        // Dictionary<string,int> against Dictionary<string,long> passes string against string,
        // then fails on int against long. Open definitions such as List<> skip this loop.
        if (first.IsGenericType && !first.IsGenericTypeDefinition && second.IsGenericType && !second.IsGenericTypeDefinition)
        {
            Type[] firstArguments = first.GetGenericArguments();
            Type[] secondArguments = second.GetGenericArguments();
            // The loop stops at the shorter argument list. Types whose argument counts differ also
            // have different generic definitions, which the comparison after the reduction below
            // rejects.
            for (int i = 0; i < firstArguments.Length && i < secondArguments.Length; i++)
            {
                // One mismatched argument ends the comparison. Arguments can themselves be arrays,
                // by-ref wrappers or nested generics, so List<int[]> against List<long[]> fails on
                // int against long.
                if (!AreTypesEquivalent(firstArguments[i], secondArguments[i]))
                {
                    return false;
                }
            }
        }

        // Constructed types are reduced to their open definitions, List<int> to List<>, so only
        // the generic family is compared from here on; the loop above has already checked the
        // arguments where both sides were constructed.
        if (first.IsGenericType && !first.IsGenericTypeDefinition)
        {
            first = first.GetGenericTypeDefinition();
        }

        // Reducing each side on its own lets an open definition match its constructed form: List<>
        // against List<int> skipped the argument loop, second becomes List<>, and the test below
        // returns true.
        if (second.IsGenericType && !second.IsGenericTypeDefinition)
        {
            second = second.GetGenericTypeDefinition();
        }

        // List<int> against HashSet<int> passes the argument loop but reduces to List<> and
        // HashSet<>, which differ, so the result is false; non-generic types that were unequal at
        // the start stay unequal here.
        if (first == second)
        {
            return true;
        }

        // Reached only when the reduced types still differ, for example int against string.
        return false;
    }
}
