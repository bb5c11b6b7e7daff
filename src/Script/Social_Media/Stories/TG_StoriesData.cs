/*
 * Holds one story's save state (a key plus new and liked flags) and packs it into a single int and
 * back, so saves can store a number instead of the often repeated key string. CompressionToInt
 * parses a key made of "day", a three-digit day, "Stories", an optional name from characterIndexs
 * and an ID like 101-2-3, then bit-packs the fields. DecompressionToData rebuilds a new object
 * from that int. StoriesKeyToUniquID reads only the ID part, using fixed offsets.
 */
using System;
using UnityEngine;

[Serializable]
public class TG_StoriesSaveData
{
    [SerializeField]
    private String storiesKey = default;
    [SerializeField]
    private bool newStatus = default;
    [SerializeField]
    private bool likeStatus = default;
    public String StoriesKey { get => storiesKey; set => storiesKey = value; }
    public bool NewStatus { get => newStatus; set => newStatus = value; }
    public bool LikeStatus { get => likeStatus; set => likeStatus = value; }

    /// <summary>
    /// Each name's position is the 7-bit character field stored in saves, and index 0 means no
    /// name. Reordering or inserting entries changes which name old saved values decode to.
    /// </summary>
    public static string[] characterIndexs = { "", "Jorji", "Lucas", "Silver", "Aqua", "Hyde", "Riona", "Gala", "Freya", "Hendry", "Rachel", "Akiko", "Ash", "Ayame", "Blue", "Emi", "Erika", "Fuku", "Jun", "Kenji", "Makoto", "Vin", "Yuki", "JunNation", "JunOfficialJP" };

    public static int CompressionToInt(TG_StoriesSaveData stories)
    //よく使われるStringを圧縮する
    {
        // Turns "x-y[-z]" into (x-100)*1000 + y*10 + z, so "101-2-3" gives 1023. y must stay below
        // 100 and z below 10, or the digits overlap.
        int UniquIDToInt(string uniquID)
        {
            string[] parts = uniquID.Split('-');
            int _x = int.Parse(parts[0]) - 100;
            int _y = int.Parse(parts[1]);
            int _z = 0;
            if (parts.Length == 3)
            {
                _z = int.Parse(parts[2]);
            }
            return _x * 1000 + _y * 10 + _z;
        }

        if (stories.storiesKey.StartsWith("day"))
        {
            string[] keys = stories.storiesKey.Split("Stories");
            if (keys.Length != 2)
                return 0;

            string start = null;
            int day = int.Parse(keys[0].AsSpan(3), System.Globalization.NumberStyles.Integer);

            int charaterIndex = 0;
            if (keys[1].StartsWith("1"))
            {
                start = keys[1];
            }
            else
            {
                // Scanning from the end checks "JunNation" and "JunOfficialJP" before "Jun", so
                // the longer name wins.
                for (int i = characterIndexs.Length - 1; i >= 0; i--)
                {
                    if (keys[1].StartsWith(characterIndexs[i]))
                    {
                        charaterIndex = i;
                        start = keys[1].Replace(characterIndexs[i], "");
                        break;
                    }
                }
            }

            int _day = day - 101;
            int _charaterIndex = charaterIndex;
            bool _likeStatus = stories.likeStatus;
            bool _newStatus = stories.newStatus;
            int _startInt = UniquIDToInt(start);

            // Bits 28 and up hold day minus 101, bits 21-27 the character index, bit 20 liked, bit
            // 19 new and bits 0-18 the ID. For day103, Jorji, "101-2" and liked, the value is
            // 2<<28 + 1<<21 + 1<<20 + 1020 = 540017660.
            _startInt = _startInt | _day << 28;
            _startInt = _startInt | _charaterIndex << 21;
            if (_likeStatus)
            {
                _startInt = _startInt | (1 << 20);
            }
            if (_newStatus)
            {
                _startInt = _startInt | (1 << 19);
            }

            return _startInt;
        }
        else
        {
            return 0;
        }
    }

    public static TG_StoriesSaveData DecompressionToData(int compressed)
    //よく使われるStringを解凍する
    {
        string IntToUniquID(int data)
        {
            // A z of 0 gives a two-part ID, so "101-2-0" comes back as "101-2".
            int _z = data % 10;
            int _y = data / 10 % 100;
            int _x = data / 1000 + 100;
            if (_z == 0)
            {
                return _x.ToString() + "-" + _y.ToString();
            }
            return _x.ToString() + "-" + _y.ToString() + "-" + _z.ToString();
        }

        // Only 4 bits of day are read back, so just days 101 to 116 round-trip.
        int _day = (compressed >> 28) & 0xF;
        int _charaterIndex = (compressed >> 21) & 0x7F;
        bool _likeStatus = ((compressed >> 20) & 1) == 1;
        bool _newStatus = ((compressed >> 19) & 1) == 1;

        int day = _day + 101;
        string charater = characterIndexs[_charaterIndex];
        string start = IntToUniquID(compressed & 0x7FFFF);

        TG_StoriesSaveData stories = new TG_StoriesSaveData();
        stories.storiesKey = "day" + day.ToString() + "Stories" + charater + start;
        stories.newStatus = _newStatus;
        stories.likeStatus = _likeStatus;
        return stories;
    }

    /// <summary>
    /// Returns the same value as the low 19 bits of CompressionToInt, with no day, character or
    /// flags. It returns 0 when the key doesn't start with "day".
    /// </summary>
    public static int StoriesKeyToUniquID(string storiesKey)
    {
        // Reads three digits at top for x, then one or two digits for y after the dash at top+4.
        // If more than two characters follow top+4, the last one is a single-digit z. "101-12-3"
        // gives 1123, and "101-12" gives 1120.
        int UniquIDToIntAsSpan(string h, int top)
        {
            int xStart = top;
            int xEnd = top + 4;

            var _xSpan = h.AsSpan(xStart);
            var _x = (int)(_xSpan[0] - '0') * 100 + (int)(_xSpan[1] - '0') * 10 + ((int)(_xSpan[2] - '0')) - 100;

            var _ySpan = h.AsSpan(xEnd);
            var _y = (int)(_ySpan[0] - '0');
            if (_ySpan.Length > 1 && _ySpan[1] != '-')
            {
                _y = _y * 10 + (int)(_ySpan[1] - '0');
            }

            int _z = 0;
            if (h.Length - xEnd > 2)
            {
                _z = int.Parse(h.AsSpan(h.Length - 1));
            }
            return _x * 1000 + _y * 10 + _z;
        }

        if (storiesKey.StartsWith("day"))
        {
            // The offset 13 assumes "day", exactly three day digits and "Stories" (3+3+7
            // characters).
            var storiesSpan = storiesKey.AsSpan(13);
            if (storiesSpan.StartsWith("1"))
            {
                return UniquIDToIntAsSpan(storiesKey, 13);
            }
            else
            {
                for (int i = characterIndexs.Length - 1; i >= 0; i--)
                {
                    if (storiesSpan.StartsWith(characterIndexs[i]))
                    {
                        int start = 13 + characterIndexs[i].Length;
                        return UniquIDToIntAsSpan(storiesKey, start);
                    }
                }
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }
}
