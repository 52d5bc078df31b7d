/*
 * Process-wide cache of successfully resolved entries, indexed three ways: by Name, BasicName and
 * SMTPAddress. Each index is a two-level dictionary keyed first by format, then by that value.
 * GetEntry and Contains try names, then basic names, then emails, so a value found in more than
 * one index returns the entry from names first. Cache also passes each entry to AutoCompleteAgent.
 */
using System.Collections.Generic;

using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Logic.ServiceAgents;

namespace SelraNia.Client.Logic.Resolve
{
    internal class ResolvedNamesCahceAgent
    {
        /// <summary>
        /// Created eagerly by the static constructor; the private constructor leaves Instance as
        /// the only object.
        /// </summary>
        private static ResolvedNamesCahceAgent m_Instance;
        private Dictionary<string, Dictionary<string, IResolvable>> m_BasicNames;
        private Dictionary<string, Dictionary<string, IResolvable>> m_Emails;
        private Dictionary<string, Dictionary<string, IResolvable>> m_Names;

        static ResolvedNamesCahceAgent() 
        {
            m_Instance = new ResolvedNamesCahceAgent();
        }

        private ResolvedNamesCahceAgent()
        {
            m_Emails = new Dictionary<string, Dictionary<string, IResolvable>>();
            m_Names = new Dictionary<string, Dictionary<string, IResolvable>>();
            m_BasicNames = new Dictionary<string, Dictionary<string, IResolvable>>();
        }

        internal static ResolvedNamesCahceAgent Instance
        {
            get { return m_Instance; }
        }

        public bool Contains(string format, string value)
        {
            return contains(m_Names, format, value) ||
                   contains(m_BasicNames, format, value) ||
                   contains(m_Emails, format, value);
        }

        /// <summary>
        /// Returns false for a null format or value, an unknown format, or a value absent under
        /// that format.
        /// </summary>
        private bool contains(Dictionary<string, Dictionary<string, IResolvable>> cache, string format, string value)
        {
            bool result = false;
            if ((cache != null) && (value != null) && (format != null) && cache.ContainsKey(format))
            {
                if (cache[format].ContainsKey(value))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Entries that are null or not resolved successfully are ignored entirely,
        /// AutoCompleteAgent included. Each index skips a null key, so an entry without an SMTP
        /// address is simply not findable by email.
        /// </summary>
        public void Cache(string format, IResolvable resolvedEntry)
        {
            if ((resolvedEntry != null) && resolvedEntry.ResolvedSuccessfully)
            {
                AutoCompleteAgent.Instance.AddNewUserEntry(resolvedEntry);

                cache(m_Names, format, resolvedEntry.Name, resolvedEntry);
                cache(m_BasicNames, format, resolvedEntry.BasicName, resolvedEntry);
                cache(m_Emails, format, resolvedEntry.SMTPAddress, resolvedEntry);
            }
        }

        /// <summary>
        /// Overwrites an existing key and creates the inner dictionary on first use of a format, so
        /// caching the same entry twice is harmless. Example: caching under format F with Name 'A'
        /// twice leaves one entry in m_Names[F].
        /// </summary>
        private void cache(Dictionary<string, Dictionary<string, IResolvable>> cache, string format, string value, IResolvable resolvedEntry)
        {
            if (format != null && value != null && resolvedEntry != null)
            {
                if (contains(cache, format, value))
                {
                    cache[format][value] = resolvedEntry;
                }
                else
                {
                    if (!cache.ContainsKey(format))
                    {
                        cache.Add(format, new Dictionary<string, IResolvable>());
                    }

                    cache[format].Add(value, resolvedEntry);
                }
            }
        }

        /// <summary>
        /// Returns null when no index holds the value under that format.
        /// </summary>
        public IResolvable GetEntry(string format, string value) 
        {
            IResolvable entry = null;
            if ((entry = getEntry(m_Names, format, value)) == null)
            {
                if ((entry = getEntry(m_BasicNames, format, value)) == null)
                {
                    entry = getEntry(m_Emails, format, value);
                }
            }
            return entry;
        }

        private IResolvable getEntry(Dictionary<string, Dictionary<string, IResolvable>> cache, string format, string entryID)
        {
            IResolvable entity = null;
            if (contains(cache, format, entryID))
            {
                entity = cache[format][entryID];
            }
            return entity;
        }

        public List<IResolvable> ResolvedEmails(string format)
        {
            return getList(format, m_Emails);
        }

        public List<IResolvable> ResolvedNames(string format)
        {
            return getList(format, m_Names);
        }

        public List<IResolvable> ResolvedBasicNames(string format)
        {
            return getList(format, m_BasicNames);
        }

        /// <summary>
        /// Deletes the keys taken from the given entry's current Name, BasicName and SMTPAddress. A
        /// format never cached is skipped, and a missing key is no error because Dictionary.Remove
        /// just returns false.
        /// </summary>
        internal void Remove(string format, IResolvable resolvedEntry)
        {
            if(m_Names.ContainsKey(format))
            {
                m_Names[format].Remove(resolvedEntry.Name);
            }
            
            if(m_BasicNames.ContainsKey(format))
            {
                m_BasicNames[format].Remove(resolvedEntry.BasicName);
            }

            if(m_Emails.ContainsKey(format))
            {
                m_Emails[format].Remove(resolvedEntry.SMTPAddress);
            }
        }

        /// <summary>
        /// Returns a new list, empty for an unknown format, so callers may change it without
        /// touching the cache; the order follows dictionary enumeration.
        /// </summary>
        private List<IResolvable> getList(string format, Dictionary<string, Dictionary<string, IResolvable>> list)
        {
            List<IResolvable> resolvedEntries = new List<IResolvable>();

            if (list.ContainsKey(format))
            {
                foreach (var item in list[format])
                {
                    resolvedEntries.Add(item.Value);
                }
            }

            return resolvedEntries;
        }
    }
}
