/*
 * Parses text such as [1,100],[2,200] into a dictionary from long keys to long values, by
 * splitting on commas and reading the pieces in pairs. Malformed input ends parsing early and
 * keeps what was read before it.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.Utils
{
    public static class ParsingHelper
    {
        /// <summary>
        /// Parses a dictionary of long -> long from a string using a defined format, for example:
        /// [1,100],[2,200],[3,300]
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static Dictionary<long, long> ParseLongLongDic(string value)
        {
            Log.ClientLog.Debug("entering ParseLongLongDic, value: " + value);
            Dictionary<long, long> dicLongsLongs = new Dictionary<long, long>();

            if (!string.IsNullOrEmpty(value))
            {
                // Splitting "[1,100],[2,200]" gives "[1", "100]", "[2" and "200]". The loop takes
                // them two at a time, and a lone trailing piece is ignored.
                string[] parts = value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i + 1 < parts.Length; i = i + 2)
                {

                    // handling the first param - the outlook ID
                    long outlookId = -1;

                    string part1 = parts[i].Trim();
                    if (!part1.StartsWith("["))
                    {
                        Log.GetLog().Error("Error parsing id from " + part1 + " - input not in the correct format");
                        // A malformed pair stops the loop: pairs before it are kept and every
                        // later pair is dropped.
                        break;
                    }

                    if (!long.TryParse(part1.Substring(1), out outlookId))
                    {
                        Log.ClientLog.Error("Error parsing id from " + part1);
                        break;
                    }


                    // handling the second params - the AB ID
                    long abId = -1;

                    string part2 = parts[i + 1].Trim();
                    if (!part2.EndsWith("]"))
                    {
                        Log.GetLog().Error("Error parsing long value from " + part2 + " - input not in the correct format");
                        break;
                    }

                    if (!long.TryParse(part2.Substring(0, part2.Length - 1), out abId))
                    {
                        Log.GetLog().Error("Error parsing long value from " + part2);
                        break;
                    }

                    // When a key repeats, the first value wins, so [1,100],[1,999] yields {1:
                    // 100}.
                    if (!dicLongsLongs.ContainsKey(outlookId))
                    {
                        dicLongsLongs.Add(outlookId, abId);
                    }
                }
            }

            return dicLongsLongs;
        }
    }
}
