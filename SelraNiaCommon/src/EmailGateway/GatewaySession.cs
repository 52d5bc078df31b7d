/*
 * Turns a user ID, item ID and action into a token of the form U<user>I<item>C<checksum>A<action>,
 * and reads such a token back. ToString computes a checksum over the text "user-item" and writes
 * the token. Parse finds the first token inside any larger string, reads each number after its
 * letter, recomputes the checksum and rejects a mismatch. The action is not covered by the
 * checksum. Objects are immutable, and the constructor rejects IDs of zero or below, including
 * parsed ones.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace SelraNia.Common.EmailGateway
{
    /// <summary>
    /// Represents a gateway user session.
    /// </summary>
    public sealed class GatewaySession
    {
        /// <summary>
        /// You are not supposed to use these things anywhere out of the class.
        /// </summary>
        const char userIdPrefix = 'U';
        const char itemIdPrefix = 'I';
        const char checksumPrefix = 'C';
        const char actionPrefix = 'A';
        /// <summary>
        /// The format written by ToString and the pattern read by Parse have to describe the same
        /// layout, or tokens stop round-tripping.
        /// </summary>
        const string sessionIdFormat = "U{0}I{1}C{2}A{3}";
        const string sessionIdPattern = @"U\d+I\d+C\d+A\d+";

        /// <summary>
        /// One compiled regex is shared by all Parse calls. It finds the token anywhere in the
        /// input, not only as the whole string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static readonly Regex regex = new Regex(sessionIdPattern, RegexOptions.Compiled);

        /// <summary>
        /// The owner user ID.
        /// </summary>
        readonly long userId;

        /// <summary>
        /// Item ID on which this session is working on.
        /// </summary>
        readonly long itemId;

        /// <summary>
        /// The action on item for this session.
        /// </summary>
        readonly GatewayAction action;

        /// <summary>
        /// Creates a new gateway user session.
        /// </summary>
        /// <param name="userId">The authorized user ID for which owns this session.</param>
        /// <param name="itemId">The item ID to be associated with this session.</param>
        /// <exception cref="ArgumentException">Invalid user ID or item ID.</exception>
        public GatewaySession(long userId, long itemId)
            : this(userId, itemId, GatewayAction.None)
        {
        }

        /// <summary>
        /// Creates a new gateway user session with the specified action.
        /// </summary>
        /// <param name="userId">The authorized user ID for which owns this session.</param>
        /// <param name="itemId">The item ID to be associated with this session.</param>
        /// <param name="action">A Gateway action defining what user wants to do with the document.</param>
        /// <exception cref="ArgumentException">Invalid user ID or item ID.</exception>
        public GatewaySession(long userId, long itemId, GatewayAction action)
        {
            // These checks also apply to parsed tokens, so "U0I5C…A0" with a matching checksum
            // still throws from here.
            if (userId <= 0) throw new ArgumentException("User ID must be greater than zero.", "userId");
            if (itemId <= 0) throw new ArgumentException("Item ID must be greater than zero.", "itemId");

            this.userId = userId;
            this.itemId = itemId;
            this.action = action;
        }

        /// <summary>
        /// Gets the owner user ID.
        /// </summary>
        public long UserId
        {
            [DebuggerNonUserCode]
            get { return userId; }
        }

        /// <summary>
        /// Gets the item ID for which this session is associated with.
        /// </summary>
        public long ItemId
        {
            [DebuggerNonUserCode]
            get { return itemId; }
        }

        /// <summary>
        /// Gets the action to execute for this session.
        /// </summary>
        public GatewayAction Action
        {
            [DebuggerNonUserCode]
            get { return action; }
        }

        /// <summary>
        /// Parses the specified string to retrieve a session information.
        /// </summary>
        /// <param name="s">A string to parse.</param>
        /// <returns>A <see cref="GatewaySession"/> object if success; otherwise returns null.</returns>
        /// <exception cref="ArgumentException">Checksum doesn't match the data.</exception>
        public static GatewaySession Parse(string s)
        {
            if (string.IsNullOrEmpty(s)) return null;

            Match match = regex.Match(s);
            // Input without a well-formed token gives null instead of an exception. Only a
            // checksum mismatch or an out-of-range number throws.
            if (match == null || !match.Success) return null;

            // All readers work on match.Value, not on the full input, so letters elsewhere in the
            // surrounding text cannot confuse them.
            long userId = ReadUserId(match.Value);
            long itemId = ReadItemId(match.Value);
            long checksum1 = ReadChecksum(match.Value);
            long checksum2 = CalculateChecksum(userId, itemId);

            // both are same?
            if (checksum1 != checksum2)
                throw new ArgumentException("Checksum doesn't match the data.");

            GatewayAction action = ReadAction(match.Value);

            return new GatewaySession(userId, itemId, action);
        }

        /// <summary>
        /// Returns the session detail of user and item IDs.
        /// </summary>
        public override string ToString()
        {
            long checksum = CalculateChecksum(userId, itemId);
            // The action is written as its integer value, so Parse can cast it back.
            return string.Format(sessionIdFormat, userId, itemId, checksum, (int)action);
        }

        private static long CalculateChecksum(long userId, long itemId)
        {
            // The checksum covers only the two IDs joined by a hyphen, for example "7-42" for user
            // 7 and item 42.
            string s = string.Format("{0}-{1}", userId, itemId);
            byte[] data = Encoding.ASCII.GetBytes(s);

            long checksum = ComputeCrc(data);
            return checksum;
        }

        /// <summary>
        /// Processes each byte as two 4-bit halves, low half first. Each step shifts the
        /// accumulator right by 4 and XORs in a 0–15 index times 0x1081, whose largest result is
        /// 0xF78F, so the result always stays between 0 and 65535. Example: the single byte '1'
        /// (0x31) gives 0x1081 after the low half and 0x200A after the high half.
        /// </summary>
        private static long ComputeCrc(byte[] data)
        {
            long accum = 0;

            for (int i = 0; i < data.Length; i++)
            {
                byte o = data[i];
                long index = (accum ^ o) & 0xf;
                accum = (accum >> 4) ^ (index * 0x1081);
                index = (accum ^ (o >> 4)) & 0xf;
                accum = (accum >> 4) ^ (index * 0x1081);
            }

            return accum;
        }

        private static long ReadUserId(string s)
        {
            string id = ReadDetail(s, userIdPrefix);
            long userId;
            // The regex guarantees that digits are present, so this fails only when the number is
            // too large for a long.
            if (!long.TryParse(id, out userId))
                throw new Exception("Failed to read user ID.");
            return userId;
        }

        private static long ReadItemId(string s)
        {
            string id = ReadDetail(s, itemIdPrefix);
            long itemId;
            if (!long.TryParse(id, out itemId))
                throw new Exception("Failed to read item ID.");
            return itemId;
        }

        private static long ReadChecksum(string s)
        {
            string id = ReadDetail(s, checksumPrefix);
            long checksum;
            if (!long.TryParse(id, out checksum))
                throw new Exception("Failed to read checksum.");
            return checksum;
        }

        private static GatewayAction ReadAction(string s)
        {
            string id = ReadDetail(s, actionPrefix);
            // int.Parse throws if the action digits overflow an int.
            return (GatewayAction)int.Parse(id);
        }

        /// <summary>
        /// Collects the digits after the first occurrence of the prefix letter and stops at the
        /// next non-digit. For example, prefix 'C' on "U7I42C123A1" gives "123". A missing prefix
        /// gives an empty string.
        /// </summary>
        private static string ReadDetail(string s, char prefix)
        {
            StringBuilder buffer = new StringBuilder();

            bool idRead = false;
            for (int i = 0; i < s.Length; i++)
            {
                if (idRead)
                {
                    if (!char.IsDigit(s[i]))
                        break;

                    buffer.Append(s[i]);
                }

                if (s[i] == prefix)
                    idRead = true;
            }

            return buffer.ToString();
        }
    }
}
