// Stand-in for the SimpleJSON library: a small JSON tree (objects, arrays and values) with a
// recursive-descent parser, As* conversions, JSON text out, and the compressed Base64 form
// (BZip2 through SharpZipLib, then Base64) that the save record is kept in. Reading a missing
// entry gives an empty node; writing through it puts it, and any missing object or array
// above it, into the tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => JSONNode.Parse(text);
    }

    /// <summary>A value (string, number, bool or null), or an entry that is not there yet.</summary>
    public class JSONNode
    {
        internal enum Kind { Missing, String, Number, Bool, Null, Object, Array }

        internal Kind kind;
        internal string text;
        // Where a missing entry goes once it is written: its owner and key (or index).
        JSONNode owner;
        string ownerKey;
        int ownerIndex;
        // The object or array a missing entry became when something was written into it.
        JSONNode madeInto;

        public JSONNode() { }

        internal JSONNode(Kind kind, string text)
        {
            this.kind = kind;
            this.text = text;
        }

        internal static JSONNode MissingIn(JSONNode owner, string key, int index) =>
            new JSONNode { owner = owner, ownerKey = key, ownerIndex = index };

        internal void TakePlaceOf(JSONNode missing)
        {
            owner = missing.owner;
            ownerKey = missing.ownerKey;
            ownerIndex = missing.ownerIndex;
        }

        /// <summary>Puts a missing entry where it was asked for, once it holds something.</summary>
        internal void Attach()
        {
            if (owner is null) return;
            var o = owner;
            owner = null;
            if (ownerKey != null) o[ownerKey] = this;
            else o[ownerIndex] = this;
        }

        /// <summary>A missing entry becomes an object or array when something is written into it.</summary>
        JSONNode Become(JSONNode container)
        {
            if (madeInto is null)
            {
                madeInto = container;
                container.TakePlaceOf(this);
                owner = null;
                container.Attach();
            }
            return madeInto;
        }

        void SetValue(Kind k, string t)
        {
            if (madeInto is not null || kind == Kind.Object || kind == Kind.Array) return;
            kind = k;
            text = t;
            Attach();
        }

        public virtual JSONNode this[string key]
        {
            get => madeInto is null ? MissingIn(this, key, 0) : madeInto[key];
            set { if (kind == Kind.Missing) Become(new JSONClass())[key] = value; }
        }

        public virtual JSONNode this[int index]
        {
            get => madeInto is null ? MissingIn(this, null, index) : madeInto[index];
            set { if (kind == Kind.Missing) Become(new JSONArray())[index] = value; }
        }

        public virtual int Count => madeInto is null ? 0 : madeInto.Count;

        public int AsInt
        {
            get
            {
                if (madeInto is not null) return 0;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
                return (int)AsDouble;
            }
            set => SetValue(Kind.Number, value.ToString(CultureInfo.InvariantCulture));
        }

        public float AsFloat => (float)AsDouble;

        public double AsDouble =>
            madeInto is null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;

        public bool AsBool
        {
            get
            {
                if (madeInto is not null) return false;
                if (bool.TryParse(text, out bool b)) return b;
                return AsDouble != 0;
            }
            set => SetValue(Kind.Bool, value ? "true" : "false");
        }

        /// <summary>This array; for a missing entry, a new array that goes in its place when written.</summary>
        public JSONArray AsArray
        {
            get
            {
                if (madeInto is not null) return madeInto.AsArray;
                if (this is JSONArray a) return a;
                if (kind != Kind.Missing) return null;
                var made = new JSONArray();
                made.TakePlaceOf(this);
                return made;
            }
        }

        /// <summary>This object; for a missing entry, a new object that goes in its place when written.</summary>
        public JSONClass AsObject
        {
            get
            {
                if (madeInto is not null) return madeInto.AsObject;
                if (this is JSONClass c) return c;
                if (kind != Kind.Missing) return null;
                var made = new JSONClass();
                made.TakePlaceOf(this);
                return made;
            }
        }

        public static implicit operator JSONNode(string s) => s == null ? new JSONNode(Kind.Null, null) : new JSONNode(Kind.String, s);

        public static implicit operator string(JSONNode n)
        {
            if (n is null) return null;
            if (n.madeInto is not null) return n.madeInto.ToString();
            switch (n.kind)
            {
                case Kind.String:
                case Kind.Number:
                case Kind.Bool:
                    return n.text;
                case Kind.Object:
                case Kind.Array:
                    return n.ToString();
                default:
                    return null;
            }
        }

        static bool IsNull(object o) =>
            o is null || o is JSONNode n && n.madeInto is null && (n.kind == Kind.Missing || n.kind == Kind.Null);

        /// <summary>A missing entry or a JSON null equals null; a string compares with the node's text.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            if (b is string s) return (string)a == s;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal virtual void Write(StringBuilder sb)
        {
            if (madeInto is not null)
            {
                madeInto.Write(sb);
                return;
            }
            switch (kind)
            {
                case Kind.String:
                    WriteString(text, sb);
                    break;
                case Kind.Number:
                case Kind.Bool:
                    sb.Append(text);
                    break;
                default:
                    sb.Append("null");
                    break;
            }
        }

        internal static void WriteString(string s, StringBuilder sb)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        /// <summary>The tree of a JSON text; null for an empty text. Bad JSON throws a FormatException.</summary>
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            return new Parser(text).ParseAll();
        }

        /// <summary>The JSON text, BZip2-compressed, in Base64.</summary>
        public string SaveToCompressedBase64()
        {
            // The JSON text is compressed here, whereas SimpleJSON compresses its own binary form
            // of the tree, so a string saved by one of them does not load in the other.
            byte[] raw = Encoding.UTF8.GetBytes(ToString());
            using (var packed = new MemoryStream())
            {
                using (var bz = new BZip2OutputStream(packed))
                {
                    bz.Write(raw, 0, raw.Length);
                }
                return Convert.ToBase64String(packed.ToArray());
            }
        }

        public static JSONNode LoadFromCompressedBase64(string base64)
        {
            using (var bz = new BZip2InputStream(new MemoryStream(Convert.FromBase64String(base64))))
            using (var reader = new StreamReader(bz, Encoding.UTF8))
            {
                return Parse(reader.ReadToEnd());
            }
        }

        sealed class Parser
        {
            readonly string s;
            int pos;

            internal Parser(string s) { this.s = s; }

            internal JSONNode ParseAll()
            {
                var node = Value();
                SkipSpace();
                if (pos < s.Length) throw Error("text after the end");
                return node;
            }

            FormatException Error(string what) => new FormatException($"JSON: {what} at {pos}");

            void SkipSpace()
            {
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            }

            char Peek()
            {
                SkipSpace();
                if (pos >= s.Length) throw Error("unexpected end");
                return s[pos];
            }

            void Expect(char c)
            {
                if (Peek() != c) throw Error($"'{c}' expected");
                pos++;
            }

            JSONNode Value()
            {
                char c = Peek();
                if (c == '{') return Object();
                if (c == '[') return Array();
                if (c == '"') return new JSONNode(Kind.String, String());
                if (Word("true")) return new JSONNode(Kind.Bool, "true");
                if (Word("false")) return new JSONNode(Kind.Bool, "false");
                if (Word("null")) return new JSONNode(Kind.Null, null);
                return new JSONNode(Kind.Number, Number());
            }

            bool Word(string w)
            {
                if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0) return false;
                pos += w.Length;
                return true;
            }

            JSONClass Object()
            {
                var obj = new JSONClass();
                Expect('{');
                if (Peek() == '}')
                {
                    pos++;
                    return obj;
                }
                while (true)
                {
                    if (Peek() != '"') throw Error("key expected");
                    string key = String();
                    Expect(':');
                    obj.Put(key, Value());
                    if (Peek() == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect('}');
                    return obj;
                }
            }

            JSONArray Array()
            {
                var arr = new JSONArray();
                Expect('[');
                if (Peek() == ']')
                {
                    pos++;
                    return arr;
                }
                while (true)
                {
                    arr.items.Add(Value());
                    if (Peek() == ',')
                    {
                        pos++;
                        continue;
                    }
                    Expect(']');
                    return arr;
                }
            }

            string String()
            {
                Expect('"');
                var sb = new StringBuilder();
                while (true)
                {
                    if (pos >= s.Length) throw Error("unterminated string");
                    char c = s[pos++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (pos >= s.Length) throw Error("unterminated string");
                    char e = s[pos++];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (pos + 4 > s.Length) throw Error("bad \\u escape");
                            sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            pos += 4;
                            break;
                        default: sb.Append(e); break;
                    }
                }
            }

            string Number()
            {
                int start = pos;
                while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0) pos++;
                string t = s.Substring(start, pos - start);
                if (!double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) throw Error("value expected");
                return t;
            }
        }
    }

    /// <summary>A JSON object: keys in the order they were first set.</summary>
    public class JSONClass : JSONNode
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public JSONClass() : base(Kind.Object, null) { }

        internal void Put(string key, JSONNode value)
        {
            if (!items.ContainsKey(key)) keys.Add(key);
            items[key] = value is null ? new JSONNode(Kind.Null, null) : value;
        }

        public override JSONNode this[string key]
        {
            get => items.TryGetValue(key, out var n) ? n : MissingIn(this, key, 0);
            set
            {
                Put(key, value);
                Attach();
            }
        }

        /// <summary>The value at that place in key order.</summary>
        public override JSONNode this[int index]
        {
            get => index >= 0 && index < keys.Count ? items[keys[index]] : MissingIn(this, null, index);
            set
            {
                if (index >= 0 && index < keys.Count) this[keys[index]] = value;
            }
        }

        public override int Count => keys.Count;

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(keys[i], sb);
                sb.Append(':');
                items[keys[i]].Write(sb);
            }
            sb.Append('}');
        }
    }

    /// <summary>A JSON array; writing past its end fills the gap with nulls.</summary>
    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();

        public JSONArray() : base(Kind.Array, null) { }

        public override JSONNode this[int index]
        {
            get => index >= 0 && index < items.Count ? items[index] : MissingIn(this, null, index);
            set
            {
                var v = value is null ? new JSONNode(Kind.Null, null) : value;
                // A write at a negative index appends, and a write past the end pads the gap with
                // JSON nulls up to that index; SimpleJSON instead appends the value at the end
                // whenever the index is outside the array.
                if (index < 0) index = items.Count;
                while (items.Count <= index) items.Add(new JSONNode(Kind.Null, null));
                items[index] = v;
                Attach();
            }
        }

        public override JSONNode this[string key]
        {
            get => MissingIn(this, key, 0);
            set { }
        }

        public override int Count => items.Count;

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }
}
