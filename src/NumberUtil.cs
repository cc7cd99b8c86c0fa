/*
 * Bit-level helpers for 32-bit ints. They read and set single bits, split an int into its high and
 * low 16-bit halves, and join two halves back together. CombineIntValue is built on GetBitList and
 * SetBitValue. GetGroupNum does a ceiling division to count groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class NumberUtil
{
    public static IEnumerable<bool> GetBitList(int value)
    {
        List<bool> list = new List<bool>(32);
        for (int i = 0; i <= 31; i++)
        {
            int bitValue = 1 << i;
            list.Add(((value & bitValue) == bitValue));
        }

        return list;
    }

    public static List<int> SplitIntValue(int value)
    {
        // Shifting left and then right as uint clears the upper 16 bits. For example, 0x12345678
        // gives 0x5678.
        ushort valuLow = (ushort)(((uint)value << 16) >> 16);

        // The mask and shift run on uint, so the shift is logical and a negative input still
        // yields 0..65535. For example, 0x12345678 gives 0x1234. The list holds the high half
        // first, then the low half.
        int valueHigh = (int)(((uint)value & 0xFFFF0000) >> 16);
        List<int> list = new List<int>();
        list.Add(valueHigh);
        list.Add(valuLow);
        return list;
    }
    public static int CombineIntValue(int valueHigh, int valueLow)
    {
        List<bool> boolListLow = GetBitList(valueLow).ToList();
        List<bool> boolListHigh = GetBitList(valueHigh).ToList();
        int resultValue = 0;
        // Only the low 16 bits of each argument are used. Bits 0-15 come from valueLow and bits
        // 16-31 from bits 0-15 of valueHigh, so the two entries from SplitIntValue combine back
        // into the original value.
        for (ushort index = 0; index < 32; index++)
        {
            if (index < 16)
            {
                resultValue = NumberUtil.SetBitValue(resultValue, index, boolListLow[index]);
            }
            else
            {
                resultValue = NumberUtil.SetBitValue(resultValue, index, boolListHigh[index-16]);
            }
        }
        return resultValue;

    }

    

    //32个Bit
    public static bool GetBitValue(int value, ushort index)
    {
        if (index > 31)
        {
            throw new ArgumentOutOfRangeException("index");
        }
        int bitValue = 1 << index;
        return ((value & bitValue) == bitValue);
    }

    public static int SetBitValue(int value, ushort index, bool bitValue)
    {
        if (index > 31)
        {
            throw new ArgumentOutOfRangeException("index");
        }
        int maskValue = 1 << index;
        return bitValue ? (value | maskValue) : (value & ~(maskValue));
    }

	//计算组数
	public static int GetGroupNum(int number, int countPerGroup)
	{
		if (number > 0)
		{
			// This is a ceiling division for positive numbers. With 10 items at 3 per group,
			// (9/3)+1 gives 4; with 9 items it gives 3. A zero or negative count gives 0 groups.
			return (number - 1) / countPerGroup + 1;
		}
		else
		{
			return 0;
		}
	}
}
