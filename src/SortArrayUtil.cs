/*
 * Four in-place ascending sorts of int arrays that tally inner-loop steps in the static
 * recyleCount and swaps in swapCount. BubbleSort never resets the counters, so its counts add up
 * across calls. SelectSort resets both counters, while InsertSort and shellSort reset only
 * recyleCount.
 */
using UnityEngine;

public class SortArrayUtil
{
    public static int recyleCount = 0;
    public static int swapCount = 0;

    public static void swapArray(ref int[] dataArray, int fromIndex, int toIndex)
    {
        int tempValue =  dataArray[fromIndex];
        dataArray[fromIndex] = dataArray[toIndex];
        dataArray[toIndex] = tempValue;
        
    }

    //稳定算法
    //循环轮数：n-1(回收de次数),因为前n-1轮之后，第n轮已经是最小的一个（选择中的有不合适的再交换）

    //第n轮的次数：循环次数-轮数 
    //比较相邻两个数，如果符合情况则进行交换,
    //**交换次数不固定，数据越趋于排序，交换次数越少，当完全随机的时候，n2次*****
    public static void BubbleSort(ref int[] dataArray)
    {
        // There is no early exit, so the number of comparisons is always n(n-1)/2 whatever the
        // input order. For example, [3,1,2] becomes [1,2,3] after the first pass, yet the
        // remaining passes still run.
        for (int i = 0; i < dataArray.Length; i++)//轮数
        {
            //因为末尾的i个数是已经处理好了的（是最大值），所以次数可以逐轮递减
            for (int j = 0; j < dataArray.Length - 1 - i; j++)//次数
            {
                //判断相邻两个数并交换
                if (dataArray[j] > dataArray[j+1])
                {
                    swapArray(ref dataArray, j, j+1);
                    swapCount++;
                }
                recyleCount++;
            }
        }
    }


    //不稳定算法，比较次数多而交换次数少
    //循环轮数：N-1
    //实际循环次数：N(j与N位需要比较，而Bubble让自身设置合适的位置)
    //顺序比较，每次挑选最小的数，与i位进行交换，有可能无需交换
    //**比较次数是：N2/2，交换次数N，向深度发展，每次将上一轮提前进行挑选最小的位置并交换。**
    public static void SelectSort(ref int[] dataArray)
    {
        int minIndex = 0;
        recyleCount = 0;
        swapCount = 0;
        for (int i = 0; i < dataArray.Length-1; i++)
        {
            minIndex = i;
            bool isCount = false;
            // j starts at i, so each pass also compares minIndex with itself, and pass i adds n-i
            // to recyleCount.
            for (int j = i; j < dataArray.Length; j++)
            {
                if(dataArray[j] < dataArray[minIndex])
                {
                    minIndex = j;
                }
                isCount = true;
                recyleCount++;
            }
            if(!isCount)
            {
                recyleCount++;
            }
            if(minIndex != i)
            {
                swapArray(ref dataArray,i,minIndex);
                swapCount++;
            }
        }

    }

    //__取得当前值，查看此值应该放在列表哪个位置,然后将其他位置依次后移__
    //将可能与目标数交换转成赋值（修改）操作。
    public static void InsertSort(ref int[] dataArray)
    {
        recyleCount = 0;
        int arrayLength = dataArray.Length;
        int previousIndex, insertValue;
        for (int i = 1; i < arrayLength; i++)
        {
            previousIndex = i - 1;
            insertValue =   dataArray[i];
            bool isCount = false;
            // Larger elements shift one slot right until the gap fits insertValue. The comparison
            // is strict, so equal values keep their order. For example, inserting 1 into [2,3,1]
            // shifts 3 and then 2, and 1 lands at index 0.
            while ((previousIndex >= 0) && (dataArray[previousIndex] > insertValue))
            {

                dataArray[previousIndex+1] = dataArray[previousIndex];
                previousIndex--;
                isCount = true;
                recyleCount++;
            }
            if (!isCount)
            {
                recyleCount++;
            }
            dataArray[previousIndex + 1] = insertValue;
        }
    }

    //__希尔排序，变步长逐渐逼近有序，最后的1相当于插入排序__
    //视频解释：https://www.youtube.com/watch?v=CmPA7zE8mx0
    //排序把10个数分成5组，使相距5的元素比较排序
    //然后把数列缩小一半，5/2=2.5，在2组里排序
    //再缩小一半1.25，在1组里排序 ，
    public static void shellSort(ref int[] dataArray)
    {
        recyleCount = 0;
        int arrayLength = dataArray.Length;
        int gap = arrayLength / 2;
        int temp = 0;
        // The gaps halve from n/2 down to 1; for 7 elements they are 3 and then 1. The inner loop
        // walks back along the gap chain, swapping every out-of-order pair without breaking early.
        // Arrays of 0 or 1 elements give gap 0 and are left as they are.
        for (int increment = gap; increment >= 1; increment /= 2) //填写刚开始时的增量
        {
            for (int ii = increment; ii < arrayLength; ii++)
            {
                for (int i = ii - increment; i >= 0; i -= increment)
                {
                    if (dataArray[i] > dataArray[i + increment])
                    {
                        temp = dataArray[i];
                        dataArray[i] = dataArray[i + increment];
                        dataArray[i + increment] = temp;
                    }
                    recyleCount++;
                }

            }
        }
    }

}
