// Stand-in for Microsoft.Xml.XQuery (Microsoft's XQuery preview engine) as 015 ReportService uses it:
// XQueryNavigatorCollection names the documents, XQueryExpression parses a query, and Execute returns a
// navigator on a "result" element whose children are the items of the result sequence.
//
// Subset evaluated (built on System.Xml.XPath):
//   FLWOR      for $v in E [, $w in E] / let $v := E / where E / [stable] order by E [ascending|descending], ... / return E
//   elements   direct constructors <n a="text{E}">text{E}<m/></n> (whitespace-only text is dropped)
//   other      if (E) then E else E, sequences (E, E) and (), comments (: :)
//   anything else is an XPath 1.0 expression in which $variables, document("name") / doc("name"),
//   empty(E) and exists(E) are available; the value comparisons eq ne lt le gt ge read as = != < <= > >=.
// No prolog, types, modules, namespaces or other XQuery functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Microsoft.Xml.XQuery
{
    /// <summary>The documents a query can open with document("name").</summary>
    public class XQueryNavigatorCollection
    {
        internal readonly Dictionary<string, XPathNavigator> Navigators = new Dictionary<string, XPathNavigator>();
        internal XPathNavigator First;

        public void AddNavigator(XPathNavigator navigator, string name)
        {
            XPathNavigator root = navigator.Clone();
            root.MoveToRoot();
            this.Navigators[name] = root;
            if (this.First == null)
            {
                this.First = root;
            }
        }
    }

    /// <summary>A parsed query; syntax errors are thrown by the constructor.</summary>
    public class XQueryExpression
    {
        private readonly Node _body;

        public XQueryExpression(string query)
        {
            this._body = new Parser(Regex.Replace(query, @"\(:.*?:\)", " ", RegexOptions.Singleline)).ParseAll();
        }

        public XPathNavigator Execute(XQueryNavigatorCollection navigators)
        {
            if (navigators.First == null)
            {
                throw new XQueryException("No document was added to the navigator collection.");
            }

            Scope scope = new Scope(navigators, new XmlDocument());
            XmlElement result = scope.Output.CreateElement("result");
            scope.Output.AppendChild(result);
            Append(scope, result, this._body.Eval(scope));
            return result.CreateNavigator();
        }

        /// <summary>Adds items to an element as XQuery does: nodes are copied, atomic values become text.</summary>
        internal static void Append(Scope scope, XmlElement parent, List<object> items)
        {
            bool lastAtomic = false;
            foreach (object item in items)
            {
                XPathNavigator nav = item as XPathNavigator;
                if (nav == null)
                {
                    parent.AppendChild(scope.Output.CreateTextNode((lastAtomic ? " " : "") + Str(item)));
                    lastAtomic = true;
                    continue;
                }

                lastAtomic = false;
                IHasXmlNode own = nav as IHasXmlNode;
                if (own != null && own.GetNode().OwnerDocument == scope.Output && own.GetNode().ParentNode == null)
                {
                    parent.AppendChild(own.GetNode());
                }
                else if (nav.NodeType == XPathNodeType.Element)
                {
                    parent.AppendChild(scope.Output.ReadNode(nav.ReadSubtree()));
                }
                else if (nav.NodeType == XPathNodeType.Root)
                {
                    XPathNodeIterator children = nav.SelectChildren(XPathNodeType.All);
                    List<object> list = new List<object>();
                    while (children.MoveNext())
                    {
                        list.Add(children.Current.Clone());
                    }

                    Append(scope, parent, list);
                }
                else if (nav.NodeType == XPathNodeType.Attribute)
                {
                    parent.SetAttribute(nav.LocalName, nav.Value);
                }
                else if (nav.NodeType != XPathNodeType.Comment && nav.NodeType != XPathNodeType.ProcessingInstruction)
                {
                    parent.AppendChild(scope.Output.CreateTextNode(nav.Value));
                }
            }
        }

        internal static string Str(object item)
        {
            XPathNavigator nav = item as XPathNavigator;
            if (nav != null)
            {
                return nav.Value;
            }

            if (item is double)
            {
                return ((double)item).ToString("R", CultureInfo.InvariantCulture);
            }

            if (item is bool)
            {
                return (bool)item ? "true" : "false";
            }

            return Convert.ToString(item, CultureInfo.InvariantCulture);
        }

        internal static bool Truth(List<object> items)
        {
            if (items.Count == 0)
            {
                return false;
            }

            object first = items[0];
            if (first is XPathNavigator || items.Count > 1)
            {
                return true;
            }

            if (first is bool)
            {
                return (bool)first;
            }

            if (first is double)
            {
                double d = (double)first;
                return d != 0 && !double.IsNaN(d);
            }

            return Str(first).Length > 0;
        }
    }

    public class XQueryException : Exception
    {
        public XQueryException(string message) : base(message) { }
    }

    /// <summary>Variable bindings of one evaluation step, the documents and the result document.</summary>
    internal sealed class Scope
    {
        public readonly XQueryNavigatorCollection Docs;
        public readonly XmlDocument Output;
        public readonly Dictionary<string, List<object>> Vars;

        public Scope(XQueryNavigatorCollection docs, XmlDocument output)
        {
            this.Docs = docs;
            this.Output = output;
            this.Vars = new Dictionary<string, List<object>>();
        }

        private Scope(Scope outer)
        {
            this.Docs = outer.Docs;
            this.Output = outer.Output;
            this.Vars = new Dictionary<string, List<object>>(outer.Vars);
        }

        public Scope With(string name, List<object> value)
        {
            Scope s = new Scope(this);
            s.Vars[name] = value;
            return s;
        }
    }

    #region Expression tree

    internal abstract class Node
    {
        public abstract List<object> Eval(Scope scope);
    }

    internal sealed class SeqNode : Node
    {
        public readonly List<Node> Items = new List<Node>();

        public override List<object> Eval(Scope scope)
        {
            List<object> result = new List<object>();
            foreach (Node item in this.Items)
            {
                result.AddRange(item.Eval(scope));
            }

            return result;
        }
    }

    internal sealed class IfNode : Node
    {
        public Node Test, Then, Else;

        public override List<object> Eval(Scope scope)
        {
            return XQueryExpression.Truth(this.Test.Eval(scope)) ? this.Then.Eval(scope) : this.Else.Eval(scope);
        }
    }

    internal sealed class PathNode : Node
    {
        private readonly XPathExpression _expr;

        public PathNode(string text)
        {
            this._expr = XPathExpression.Compile(text);
        }

        public override List<object> Eval(Scope scope)
        {
            XPathExpression expr = this._expr.Clone();
            expr.SetContext(new Context(scope));
            object value = scope.Docs.First.Evaluate(expr);
            List<object> result = new List<object>();
            XPathNodeIterator it = value as XPathNodeIterator;
            if (it == null)
            {
                result.Add(value);
            }
            else
            {
                while (it.MoveNext())
                {
                    result.Add(it.Current.Clone());
                }
            }

            return result;
        }
    }

    internal sealed class ElementNode : Node
    {
        public string Name;
        public readonly List<KeyValuePair<string, List<Node>>> Attributes = new List<KeyValuePair<string, List<Node>>>();
        public readonly List<Node> Content = new List<Node>();

        public override List<object> Eval(Scope scope)
        {
            XmlElement element = scope.Output.CreateElement(this.Name);
            foreach (KeyValuePair<string, List<Node>> attribute in this.Attributes)
            {
                StringBuilder value = new StringBuilder();
                foreach (Node part in attribute.Value)
                {
                    value.Append(string.Join(" ", part.Eval(scope).Select(XQueryExpression.Str)));
                }

                element.SetAttribute(attribute.Key, value.ToString());
            }

            foreach (Node part in this.Content)
            {
                XQueryExpression.Append(scope, element, part.Eval(scope));
            }

            return new List<object> { element.CreateNavigator() };
        }
    }

    internal sealed class TextNode : Node
    {
        public string Text;

        public override List<object> Eval(Scope scope)
        {
            return new List<object> { scope.Output.CreateTextNode(this.Text).CreateNavigator() };
        }
    }

    internal sealed class FlworNode : Node
    {
        /// <summary>for and let clauses in order; IsFor tells them apart.</summary>
        public readonly List<Tuple<bool, string, Node>> Bindings = new List<Tuple<bool, string, Node>>();
        public Node Where;
        public readonly List<Tuple<Node, bool>> OrderBy = new List<Tuple<Node, bool>>();
        public Node Return;

        public override List<object> Eval(Scope scope)
        {
            List<Scope> tuples = new List<Scope> { scope };
            foreach (Tuple<bool, string, Node> binding in this.Bindings)
            {
                List<Scope> next = new List<Scope>();
                foreach (Scope tuple in tuples)
                {
                    List<object> value = binding.Item3.Eval(tuple);
                    if (binding.Item1)
                    {
                        next.AddRange(value.Select(item => tuple.With(binding.Item2, new List<object> { item })));
                    }
                    else
                    {
                        next.Add(tuple.With(binding.Item2, value));
                    }
                }

                tuples = next;
            }

            if (this.Where != null)
            {
                tuples = tuples.Where(t => XQueryExpression.Truth(this.Where.Eval(t))).ToList();
            }

            if (this.OrderBy.Count > 0)
            {
                List<KeyValuePair<Scope, string[]>> keyed = tuples.Select(t => new KeyValuePair<Scope, string[]>(t,
                    this.OrderBy.Select(o => string.Join(" ", o.Item1.Eval(t).Select(XQueryExpression.Str))).ToArray())).ToList();
                tuples = keyed.OrderBy(k => k.Value, new KeyComparer(this.OrderBy.Select(o => o.Item2).ToArray()))
                    .Select(k => k.Key).ToList();
            }

            List<object> result = new List<object>();
            foreach (Scope tuple in tuples)
            {
                result.AddRange(this.Return.Eval(tuple));
            }

            return result;
        }

        /// <summary>Numbers compare as numbers, anything else as strings.</summary>
        private sealed class KeyComparer : IComparer<string[]>
        {
            private readonly bool[] _descending;

            public KeyComparer(bool[] descending)
            {
                this._descending = descending;
            }

            public int Compare(string[] x, string[] y)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    double dx, dy;
                    int c = double.TryParse(x[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                        && double.TryParse(y[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)
                        ? dx.CompareTo(dy) : string.CompareOrdinal(x[i], y[i]);
                    if (c != 0)
                    {
                        return this._descending[i] ? -c : c;
                    }
                }

                return 0;
            }
        }
    }

    #endregion

    #region XPath bridge

    /// <summary>Gives XPath the query's variables and document()/doc()/empty()/exists().</summary>
    internal sealed class Context : XsltContext
    {
        private readonly Scope _scope;

        public Context(Scope scope)
        {
            this._scope = scope;
        }

        public override bool Whitespace { get { return true; } }
        public override int CompareDocument(string baseUri, string nextbaseUri) { return 0; }
        public override bool PreserveWhitespace(XPathNavigator node) { return false; }

        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            List<object> value;
            if (!this._scope.Vars.TryGetValue(name, out value))
            {
                throw new XQueryException(string.Format("Variable ${0} is not bound.", name));
            }

            return new Variable(value);
        }

        public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] argTypes)
        {
            switch (name)
            {
                case "document":
                case "doc":
                    return new Function(XPathResultType.NodeSet, XPathResultType.String, args =>
                    {
                        XPathNavigator doc;
                        string docName = XQueryExpression.Str(args[0]);
                        if (!this._scope.Docs.Navigators.TryGetValue(docName, out doc))
                        {
                            throw new XQueryException(string.Format("Document '{0}' is not in the collection.", docName));
                        }

                        return new ListIterator(new List<XPathNavigator> { doc.Clone() });
                    });
                case "empty":
                    return new Function(XPathResultType.Boolean, XPathResultType.NodeSet, args => !((XPathNodeIterator)args[0]).MoveNext());
                case "exists":
                    return new Function(XPathResultType.Boolean, XPathResultType.NodeSet, args => ((XPathNodeIterator)args[0]).MoveNext());
                default:
                    throw new XQueryException(string.Format("Function {0}() is not supported.", name));
            }
        }

        private sealed class Variable : IXsltContextVariable
        {
            private readonly List<object> _value;

            public Variable(List<object> value)
            {
                this._value = value;
            }

            public bool IsLocal { get { return true; } }
            public bool IsParam { get { return false; } }

            public XPathResultType VariableType
            {
                get
                {
                    if (this._value.Count != 1 || this._value[0] is XPathNavigator)
                    {
                        return this._value.All(v => v is XPathNavigator) ? XPathResultType.NodeSet : XPathResultType.String;
                    }

                    return this._value[0] is double ? XPathResultType.Number
                        : this._value[0] is bool ? XPathResultType.Boolean : XPathResultType.String;
                }
            }

            public object Evaluate(XsltContext xsltContext)
            {
                switch (this.VariableType)
                {
                    case XPathResultType.NodeSet:
                        List<XPathNavigator> nodes = this._value.Cast<XPathNavigator>().ToList();
                        // XPath expects document order where the nodes share a document.
                        nodes = nodes.OrderBy(n => n, Comparer<XPathNavigator>.Create((a, b) =>
                            a.ComparePosition(b) == XmlNodeOrder.Before ? -1 : a.ComparePosition(b) == XmlNodeOrder.After ? 1 : 0)).ToList();
                        return new ListIterator(nodes);
                    case XPathResultType.String:
                        return string.Join(" ", this._value.Select(XQueryExpression.Str));
                    default:
                        return this._value[0];
                }
            }
        }

        private sealed class Function : IXsltContextFunction
        {
            private readonly Func<object[], object> _body;

            public Function(XPathResultType returnType, XPathResultType argType, Func<object[], object> body)
            {
                this.ReturnType = returnType;
                this.ArgTypes = new[] { argType };
                this._body = body;
            }

            public int Minargs { get { return 1; } }
            public int Maxargs { get { return 1; } }
            public XPathResultType ReturnType { get; private set; }
            public XPathResultType[] ArgTypes { get; private set; }

            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator docContext)
            {
                return this._body(args);
            }
        }
    }

    internal sealed class ListIterator : XPathNodeIterator
    {
        private readonly List<XPathNavigator> _nodes;
        private int _position;

        public ListIterator(List<XPathNavigator> nodes)
        {
            this._nodes = nodes;
        }

        public override XPathNavigator Current
        {
            get { return this._position > 0 && this._position <= this._nodes.Count ? this._nodes[this._position - 1] : null; }
        }

        public override int CurrentPosition { get { return this._position; } }
        public override int Count { get { return this._nodes.Count; } }

        public override XPathNodeIterator Clone()
        {
            return new ListIterator(this._nodes) { _position = this._position };
        }

        public override bool MoveNext()
        {
            if (this._position < this._nodes.Count)
            {
                this._position++;
                return true;
            }

            this._position = this._nodes.Count + 1;
            return false;
        }
    }

    #endregion

    #region Parser

    internal sealed class Parser
    {
        private static readonly string[] StopWords = { "return", "where", "order", "stable", "for", "let", "then", "else", "ascending", "descending" };
        private static readonly Regex ValueComparison = new Regex(@"(?<=\s)(eq|ne|lt|le|gt|ge)(?=\s)");
        private static readonly Dictionary<string, string> Operators = new Dictionary<string, string>
        {
            { "eq", "=" }, { "ne", "!=" }, { "lt", "<" }, { "le", "<=" }, { "gt", ">" }, { "ge", ">=" }
        };

        private readonly string _s;
        private int _p;

        public Parser(string text)
        {
            this._s = text;
        }

        public Node ParseAll()
        {
            Node result = this.ParseExpr();
            this.SkipSpace();
            if (this._p < this._s.Length)
            {
                throw this.Error("Unexpected text");
            }

            return result;
        }

        private Node ParseExpr()
        {
            SeqNode seq = new SeqNode();
            seq.Items.Add(this.ParseSingle());
            while (this.Accept(","))
            {
                seq.Items.Add(this.ParseSingle());
            }

            return seq.Items.Count == 1 ? seq.Items[0] : seq;
        }

        private Node ParseSingle()
        {
            this.SkipSpace();
            if (this.AtWord("for") || this.AtWord("let"))
            {
                return this.ParseFlwor();
            }

            if (this.AtWord("if") && this._s.Substring(this._p + 2).TrimStart().StartsWith("("))
            {
                this._p += 2;
                this.Expect("(");
                IfNode node = new IfNode { Test = this.ParseExpr() };
                this.Expect(")");
                this.ExpectWord("then");
                node.Then = this.ParseSingle();
                this.ExpectWord("else");
                node.Else = this.ParseSingle();
                return node;
            }

            if (this._p + 1 < this._s.Length && this._s[this._p] == '<' && char.IsLetter(this._s[this._p + 1]))
            {
                return this.ParseElement();
            }

            if (this.Peek("(", this._p) && this.IsSequence())
            {
                this._p++;
                if (this.Accept(")"))
                {
                    return new SeqNode();
                }

                Node inner = this.ParseExpr();
                this.Expect(")");
                return inner;
            }

            return this.ParsePath();
        }

        private Node ParseFlwor()
        {
            FlworNode node = new FlworNode();
            while (this.AtWord("for") || this.AtWord("let"))
            {
                bool isFor = this.AtWord("for");
                this._p += 3;
                do
                {
                    this.Expect("$");
                    string name = this.ReadName();
                    if (isFor)
                    {
                        this.ExpectWord("in");
                    }
                    else
                    {
                        this.Expect(":=");
                    }

                    node.Bindings.Add(Tuple.Create(isFor, name, this.ParseSingle()));
                }
                while (this.Accept(","));
                this.SkipSpace();
            }

            if (this.AtWord("where"))
            {
                this._p += 5;
                node.Where = this.ParseSingle();
                this.SkipSpace();
            }

            if (this.AtWord("stable"))
            {
                this._p += 6;
                this.SkipSpace();
            }

            if (this.AtWord("order"))
            {
                this._p += 5;
                this.ExpectWord("by");
                do
                {
                    Node key = this.ParseSingle();
                    this.SkipSpace();
                    bool descending = this.AtWord("descending");
                    if (descending || this.AtWord("ascending"))
                    {
                        this._p += descending ? 10 : 9;
                    }

                    node.OrderBy.Add(Tuple.Create(key, descending));
                }
                while (this.Accept(","));
            }

            this.ExpectWord("return");
            node.Return = this.ParseSingle();
            return node;
        }

        private Node ParseElement()
        {
            this._p++;
            ElementNode node = new ElementNode { Name = this.ReadName() };
            while (true)
            {
                this.SkipSpace();
                if (this.Accept("/>"))
                {
                    return node;
                }

                if (this.Accept(">"))
                {
                    break;
                }

                string attribute = this.ReadName();
                this.Expect("=");
                this.SkipSpace();
                char quote = this._s[this._p++];
                node.Attributes.Add(new KeyValuePair<string, List<Node>>(attribute, this.ParseContent(quote.ToString())));
            }

            node.Content.AddRange(this.ParseContent("</"));
            this._p += 2;
            if (this.ReadName() != node.Name)
            {
                throw this.Error("End tag does not match <" + node.Name + ">");
            }

            this.Expect(">");
            return node;
        }

        /// <summary>Text, {expressions} and nested elements up to the end marker (not consumed for "&lt;/").</summary>
        private List<Node> ParseContent(string end)
        {
            List<Node> parts = new List<Node>();
            StringBuilder text = new StringBuilder();
            bool isAttribute = end != "</";
            while (true)
            {
                if (this._p >= this._s.Length)
                {
                    throw this.Error("Unterminated constructor");
                }

                if (this.Peek(end, this._p) && !(isAttribute && this.Peek(end + end, this._p)))
                {
                    break;
                }

                char c = this._s[this._p];
                if (this.Peek("{{", this._p) || this.Peek("}}", this._p) || (isAttribute && this.Peek(end + end, this._p)))
                {
                    text.Append(c);
                    this._p += 2;
                }
                else if (c == '{' || (c == '<' && !isAttribute))
                {
                    this.AddText(parts, text, isAttribute);
                    if (c == '{')
                    {
                        this._p++;
                        parts.Add(this.ParseExpr());
                        this.Expect("}");
                    }
                    else
                    {
                        parts.Add(this.ParseElement());
                    }
                }
                else
                {
                    text.Append(c);
                    this._p++;
                }
            }

            this.AddText(parts, text, isAttribute);
            if (end != "</")
            {
                this._p += end.Length;
            }

            return parts;
        }

        private void AddText(List<Node> parts, StringBuilder text, bool keepSpace)
        {
            string value = WebUtility.HtmlDecode(text.ToString());
            text.Length = 0;
            if (value.Length > 0 && (keepSpace || value.Trim().Length > 0))
            {
                parts.Add(new TextNode { Text = value });
            }
        }

        /// <summary>An XPath expression: everything up to a top-level comma, closing bracket or clause keyword.</summary>
        private Node ParsePath()
        {
            int start = this._p, depth = 0;
            for (; this._p < this._s.Length; this._p++)
            {
                char c = this._s[this._p];
                if (c == '"' || c == '\'')
                {
                    int close = this._s.IndexOf(c, this._p + 1);
                    this._p = close < 0 ? this._s.Length - 1 : close;
                }
                else if (c == '(' || c == '[' || c == '{')
                {
                    depth++;
                }
                else if (c == ')' || c == ']' || c == '}')
                {
                    if (depth-- == 0)
                    {
                        break;
                    }
                }
                else if (depth == 0 && (c == ',' || (char.IsWhiteSpace(this._s[this._p - 1 < 0 ? 0 : this._p - 1]) && StopWords.Any(this.AtWord))))
                {
                    break;
                }
            }

            string text = this._s.Substring(start, this._p - start).Trim();
            if (text.Length == 0)
            {
                throw this.Error("Expression expected");
            }

            text = ValueComparison.Replace(text, m => Operators[m.Value]);
            return new PathNode(text);
        }

        /// <summary>Whether the parenthesis at the position opens a sequence rather than an XPath group.</summary>
        private bool IsSequence()
        {
            int save = this._p;
            this._p++;
            this.SkipSpace();
            bool result = this.Peek(")", this._p) || this.AtWord("for") || this.AtWord("let") || this.Peek("<", this._p) || this.Peek("(", this._p);
            if (!result)
            {
                try
                {
                    this.ParsePath();
                    result = this.Peek(",", this._p);
                }
                catch (XPathException)
                {
                    result = true;
                }
            }

            this._p = save;
            return result;
        }

        private bool AtWord(string word)
        {
            int end = this._p + word.Length;
            return string.CompareOrdinal(this._s, this._p, word, 0, word.Length) == 0
                && (end == this._s.Length || !(char.IsLetterOrDigit(this._s[end]) || this._s[end] == '-' || this._s[end] == '_'));
        }

        private string ReadName()
        {
            this.SkipSpace();
            int start = this._p;
            while (this._p < this._s.Length && (char.IsLetterOrDigit(this._s[this._p]) || "_-.:".IndexOf(this._s[this._p]) >= 0))
            {
                this._p++;
            }

            if (start == this._p)
            {
                throw this.Error("Name expected");
            }

            return this._s.Substring(start, this._p - start);
        }

        private bool Peek(string token, int at)
        {
            return string.CompareOrdinal(this._s, at, token, 0, token.Length) == 0;
        }

        private bool Accept(string token)
        {
            this.SkipSpace();
            if (this.Peek(token, this._p))
            {
                this._p += token.Length;
                return true;
            }

            return false;
        }

        private void Expect(string token)
        {
            if (!this.Accept(token))
            {
                throw this.Error("'" + token + "' expected");
            }
        }

        private void ExpectWord(string word)
        {
            this.SkipSpace();
            if (!this.AtWord(word))
            {
                throw this.Error("'" + word + "' expected");
            }

            this._p += word.Length;
        }

        private void SkipSpace()
        {
            while (this._p < this._s.Length && char.IsWhiteSpace(this._s[this._p]))
            {
                this._p++;
            }
        }

        private XQueryException Error(string what)
        {
            return new XQueryException(string.Format("{0} at position {1} of the query: {2}", what, this._p, this._s));
        }
    }

    #endregion
}
