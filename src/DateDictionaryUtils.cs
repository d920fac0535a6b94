/*
 * Sorts dictionaries with yyyy-MM-dd string keys by date into key-value lists, and takes the last
 * few items of an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 日期字典工具类（带键值对返回）
/// </summary>
public static class DateDictionaryUtils
{
    /// <summary>
    /// 按日期升序排序（最早日期在前）
    /// </summary>
    public static List<KeyValuePair<string, TValue>> SortByDateAscending<TValue>(Dictionary<string, TValue> dict)
    {
        // ParseExact throws FormatException on any key not in exact yyyy-MM-dd form, such as one
        // with a single-digit month.
        return dict.OrderBy(pair => DateTime.ParseExact(pair.Key, "yyyy-MM-dd", null))
            .ToList();
    }

    /// <summary>
    /// 按日期降序排序（最新日期在前）
    /// </summary>
    public static List<KeyValuePair<string, TValue>> SortByDateDescending<TValue>(Dictionary<string, TValue> dict)
    {
        return dict.OrderByDescending(pair => DateTime.ParseExact(pair.Key, "yyyy-MM-dd", null))
            .ToList();
    }


    // 获取最近 maxSize 个记录
    public static T[] GetLastAll<T>(T[] array, int maxSize)
    {
        int length = array.Length;
        // 确保索引不越界或负数
        int count = (length > maxSize) ? maxSize : length;
        // Length 10 with maxSize 3 skips 7 and takes the last 3; length 2 with maxSize 5 returns
        // both; a negative maxSize returns an empty array.
        return array
            .Skip(length - count) // 跳过前面(总长度-count)个元素
            .Take(count) // 取后面的count个元素
            .ToArray();
    }
}
