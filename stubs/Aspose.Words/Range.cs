// Stand-in for Aspose.Words' Range with find-and-replace (Replace, IReplacingCallback, ReplacingArgs, ReplaceAction):
// matches are searched paragraph by paragraph in the text of its runs, and handled from the last to the first; a
// match that spans runs is first joined into the run where it starts, so the callback's MatchNode holds it whole.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Aspose.Words
{
    public enum ReplaceAction
    {
        /// <summary>The match is replaced.</summary>
        Replace,

        /// <summary>The match is left as it is (the callback may have changed the nodes itself).</summary>
        Skip
    }

    public interface IReplacingCallback
    {
        ReplaceAction Replacing(ReplacingArgs e);
    }

    public class ReplacingArgs
    {
        internal ReplacingArgs(Node matchNode, Match match)
        {
            this.MatchNode = matchNode;
            this.Match = match;
        }

        /// <summary>The run holding the match.</summary>
        public Node MatchNode { get; private set; }

        public Match Match { get; private set; }
    }

    public class Range
    {
        private readonly Node _node;

        internal Range(Node node)
        {
            this._node = node;
        }

        /// <summary>The bookmarks that start in the range, in document order.</summary>
        public BookmarkCollection Bookmarks
        {
            get { return new BookmarkCollection(this._node); }
        }

        public string Text
        {
            get { return this._node.GetText(); }
        }

        /// <summary>Replaces every occurrence of a text; returns how many were replaced.</summary>
        public int Replace(string oldValue, string newValue, bool isMatchCase, bool isMatchWholeWord)
        {
            string pattern = Regex.Escape(oldValue);
            if (isMatchWholeWord)
            {
                pattern = "(?<!\\w)" + pattern + "(?!\\w)";
            }

            return this.Replace(new Regex(pattern, isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase), null, newValue);
        }

        /// <summary>Replaces every match of a pattern with a text (taken as it is); returns how many were replaced.</summary>
        public int Replace(Regex pattern, string replacement)
        {
            return this.Replace(pattern, null, replacement ?? string.Empty);
        }

        /// <summary>Calls the callback for every match, last match first, which replaces it (by nothing) or skips it; returns how many were replaced.</summary>
        public int Replace(Regex pattern, IReplacingCallback handler, bool isForward)
        {
            if (isForward)
            {
                throw new NotSupportedException("Only backward replacing is supported.");
            }

            return this.Replace(pattern, handler, string.Empty);
        }

        /// <summary>
        /// Works from the last match back to the first, so what a replacement or the callback writes at a match
        /// leaves the text before it, and so the earlier matches, as they were.
        /// </summary>
        private int Replace(Regex pattern, IReplacingCallback handler, string replacement)
        {
            int count = 0;
            foreach (Paragraph paragraph in this.Paragraphs().Reverse().ToList())
            {
                string text = string.Concat(paragraph.Runs.Nodes().Select(r => ((Run)r).Text));
                bool attached = paragraph.ParentNode != null;
                foreach (Match match in pattern.Matches(text).Cast<Match>().Where(m => m.Length > 0).Reverse().ToList())
                {
                    if (attached && paragraph.ParentNode == null)
                    {
                        break;
                    }

                    int offset;
                    Run run = JoinRuns(paragraph, match.Index, match.Length, out offset);
                    ReplaceAction action = handler == null ? ReplaceAction.Replace : handler.Replacing(new ReplacingArgs(run, match));
                    if (action == ReplaceAction.Replace)
                    {
                        run.Text = run.Text.Substring(0, offset) + replacement + run.Text.Substring(offset + match.Length);
                        count++;
                    }
                }
            }

            return count;
        }

        private IEnumerable<Paragraph> Paragraphs()
        {
            Paragraph paragraph = this._node as Paragraph;
            if (paragraph != null)
            {
                return new[] { paragraph };
            }

            CompositeNode composite = this._node as CompositeNode;
            return composite == null ? Enumerable.Empty<Paragraph>() : composite.Descendants().OfType<Paragraph>();
        }

        /// <summary>The run where a stretch of the paragraph's run text starts, with the runs it reaches into joined to it.</summary>
        private static Run JoinRuns(Paragraph paragraph, int index, int length, out int offset)
        {
            int position = 0;
            Run first = null;
            offset = 0;
            foreach (Run run in paragraph.Runs.Nodes().Cast<Run>().ToList())
            {
                if (first == null && index < position + run.Text.Length)
                {
                    first = run;
                    offset = index - position;
                }
                else if (first != null && position < index + length)
                {
                    first.Text += run.Text;
                    run.Remove();
                }

                position += run.Text.Length;
            }

            return first;
        }
    }

    public class BookmarkCollection
    {
        private readonly List<BookmarkStart> _starts;

        internal BookmarkCollection(Node node)
        {
            CompositeNode composite = node as CompositeNode;
            this._starts = composite == null ? new List<BookmarkStart>() : composite.Descendants().OfType<BookmarkStart>().ToList();
        }

        public int Count
        {
            get { return this._starts.Count; }
        }

        public Bookmark this[int index]
        {
            get { return new Bookmark(this._starts[index]); }
        }
    }

    public class Bookmark
    {
        private readonly BookmarkStart _start;

        internal Bookmark(BookmarkStart start)
        {
            this._start = start;
        }

        public string Name
        {
            get { return this._start.Name; }
        }

        /// <summary>Removes the bookmark's start and end marks; the text between them stays.</summary>
        public void Remove()
        {
            CompositeNode root = this._start.Document;
            BookmarkEnd end = root.Descendants().OfType<BookmarkEnd>().FirstOrDefault(e => e.Name == this._start.Name);
            this._start.Remove();
            if (end != null)
            {
                end.Remove();
            }
        }
    }
}
