using System;
using System.Collections.Generic;

namespace script.utils
{
    //一个训练项
    [Serializable]
    public class LinkGameDataItem
    {
        // 0 to 3 at start; Type % 4 is the direction it faces.
        public int Type;
        public float scale;
    }

    public static class Utils
    {
        // count items, each Type drawn from 0 to kinds - 1.
        public static List<LinkGameDataItem> GenerateSequence(int count, int kinds)
        {
            List<LinkGameDataItem> sequence = new List<LinkGameDataItem>();
            for (int i = 0; i < count; i++)
            {
                sequence.Add(new LinkGameDataItem { Type = UnityEngine.Random.Range(0, kinds) });
            }
            return sequence;
        }
    }
}
