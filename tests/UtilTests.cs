/*
 * Checks the hawk utility helpers with xUnit: a protobuf profile round trip through the persistent
 * data folder, the singleton debugger timer, string and bit helpers, and four in-place integer
 * sorts with their static counters.
 */
using System.IO;
using System.Linq;
using hawk;
using UnityEngine;
using Xunit;

public class UtilTests : TestHost
{
    [Fact]
    public void ProfileSavedAndReadBackUnderPersistentPath()
    {
        var info = new UserPlayerInfo { uid = 42, vitality = 7, lastPlay = 2, lastExitTime = 123456789L };
        info.currencies.Add(new UserCurrencyInfo { typeId = 2, value = 350 });
        info.passedIds.Add(2);
        FileUtils.SaveProtoFile("profile42", info);

        // The file is expected directly under persistentDataPath, with the given name and no
        // extension added.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "profile42")));
        var back = FileUtils.LoadProtoFile<UserPlayerInfo>("profile42");
        Assert.Equal(42, back.uid);
        Assert.Equal(7, back.vitality);
        Assert.Equal(123456789L, back.lastExitTime);
        Assert.Equal(350, back.currencies.Single(c => c.typeId == 2).value);
        Assert.Equal(new[] { 2 }, back.passedIds);
        // A missing file must throw rather than return null or an empty profile.
        Assert.Throws<FileNotFoundException>(() => FileUtils.LoadProtoFile<UserPlayerInfo>("missing"));
    }

    [Fact]
    public void DebuggerTimesEachSectionFromItsOwnStart()
    {
        Debugger debugger = Debugger.GetSingleton();
        debugger.StartTime();
        System.Threading.Thread.Sleep(100);
        debugger.StopTime();
        debugger.StartTime();
        // Only the first section sleeps, so if StartTime did not reset the start, this reading
        // would include the 100 ms and fail.
        Assert.True(debugger.StopTime() < 100);
    }

    [Fact]
    public void StringUtilCombinesIntsAndParsesColors()
    {
        int[] values = { 3, 1, 2 };
        Assert.Equal("3,1,2", StringUtil.CombineIntArray(ref values));
        int[] none = { };
        // An empty array yields an empty string, not null.
        Assert.Equal("", StringUtil.CombineIntArray(ref none));
        Assert.Equal(new Color(1f, 0f, 0f, 1f), StringUtil.PhaseColorString("#FF0000"));
        // Unparseable text yields Color.clear instead of throwing.
        Assert.Equal(Color.clear, StringUtil.PhaseColorString("not a colour"));
    }

    [Fact]
    public void NumberUtilBitHelpers()
    {
        Assert.Equal(new[] { 0x1234, 0x5678 }, NumberUtil.SplitIntValue(0x12345678));
        // -1 splits into two 0xFFFF halves, so each half is an unsigned 16-bit value.
        Assert.Equal(new[] { 0xFFFF, 0xFFFF }, NumberUtil.SplitIntValue(-1));
        Assert.Equal(0x12345678, NumberUtil.CombineIntValue(0x1234, 0x5678));
        // Only the low 16 bits of the high part count: 0x70001 becomes 0x0001.
        Assert.Equal(0x00015678, NumberUtil.CombineIntValue(0x70001, 0x5678));
        Assert.True(NumberUtil.GetBitValue(int.MinValue, 31));
        Assert.Equal(0b1010, NumberUtil.SetBitValue(0b1000, 1, true));
        Assert.Equal(0b1000, NumberUtil.SetBitValue(0b1010, 1, false));
        Assert.Throws<System.ArgumentOutOfRangeException>(() => NumberUtil.GetBitValue(1, 32));
        // The group count rounds up: 10 items in groups of 3 need 4 groups, and 0 items need none.
        Assert.Equal(4, NumberUtil.GetGroupNum(10, 3));
        Assert.Equal(0, NumberUtil.GetGroupNum(0, 3));
    }

    [Fact]
    public void SortArrayUtilSortsAndCounts()
    {
        int[] sorted = { 1, 2, 3, 4, 5, 5, 7, 9 };
        int[] a = { 5, 9, 1, 5, 7, 3, 2, 4 };
        // swapCount is static and shared by the sorts, so it is zeroed before this count.
        SortArrayUtil.swapCount = 0;
        SortArrayUtil.BubbleSort(ref a);
        Assert.Equal(sorted, a);
        Assert.True(SortArrayUtil.swapCount > 0);

        int[] b = { 5, 9, 1, 5, 7, 3, 2, 4 };
        SortArrayUtil.SelectSort(ref b);
        Assert.Equal(sorted, b);
        Assert.True(SortArrayUtil.swapCount <= b.Length - 1);

        int[] c = { 5, 9, 1, 5, 7, 3, 2, 4 };
        SortArrayUtil.InsertSort(ref c);
        Assert.Equal(sorted, c);

        int[] d = { 5, 9, 1, 5, 7, 3, 2, 4 };
        SortArrayUtil.shellSort(ref d);
        Assert.Equal(sorted, d);

        int[] inOrder = { 1, 2, 3 };
        SortArrayUtil.InsertSort(ref inOrder);
        Assert.Equal(2, SortArrayUtil.recyleCount);
    }
}
