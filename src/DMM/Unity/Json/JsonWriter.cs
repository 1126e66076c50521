/*
 * Writes JSON text to a TextWriter one token at a time. It keeps a stack of Context frames, one
 * for each open array or object, with the current frame held apart from the stack. Every public
 * Write call runs Check first, so a token out of place throws InvalidOperationException before
 * anything is written. Commas come from the per-frame counts. A single top-level value ends the
 * document, and any later value throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DMM.Unity.Json
{
    /// <summary>
    /// Streams JSON text token by token, checking with Condition that each token is legal where it
    /// is written.
    /// </summary>
    public class JsonWriter
    {
        /// <summary>
        /// State of one nesting level, and the root frame has both flags false. Count is the number
        /// of elements in an array or properties in an object. ExpectingValue is true between a
        /// property name and its value.
        /// </summary>
        class Context
        {
            public bool InArray;
            public bool InObject;
            public bool ExpectingValue;
            public int Count;
        }

        readonly TextWriter writer;
        readonly Stack<Context> contexts = new Stack<Context>();
        Context context = new Context();
        bool hasReachedEnd;

        public JsonWriter() : this(new StringBuilder())
        {
        }

        public JsonWriter(StringBuilder sb) : this(new StringWriter(sb, CultureInfo.InvariantCulture))
        {
        }

        public JsonWriter(TextWriter writer)
        {
            this.writer = writer;
        }

        public TextWriter TextWriter
        {
            get { return writer; }
        }

        /// <summary>
        /// Property and InObject test the same thing: inside an object, with no name waiting for
        /// its value. A plain value, the default case, is allowed at the root until the root value
        /// is done, anywhere in an array, or in an object right after a name.
        /// </summary>
        void Check(Condition cond)
        {
            bool ok;
            switch (cond)
            {
                case Condition.InArray: ok = context.InArray; break;
                case Condition.InObject: ok = context.InObject && !context.ExpectingValue; break;
                case Condition.Property: ok = context.InObject && !context.ExpectingValue; break;
                default: ok = !hasReachedEnd && (!context.InObject || context.ExpectingValue); break;
            }
            if (!ok)
            {
                throw new InvalidOperationException("Invalid JSON token for the current position: " + cond);
            }
        }

        void BeforeValue()
        {
            Check(Condition.Value);
            // Count++ > 0 puts a comma before every array element except the first; in an object,
            // WritePropertyName writes the comma instead.
            if (context.InArray && context.Count++ > 0)
            {
                writer.Write(',');
            }
        }

        void AfterValue()
        {
            context.ExpectingValue = false;
            // Only a value that closes at the root leaves the stack empty, so this marks the
            // document finished.
            if (contexts.Count == 0)
            {
                hasReachedEnd = true;
            }
        }

        void Raw(string text)
        {
            BeforeValue();
            writer.Write(text);
            AfterValue();
        }

        static string Quote(string str)
        {
            var sb = new StringBuilder("\"");
            foreach (var c in str)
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
                        if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }

        public void Write(bool value) { Raw(value ? "true" : "false"); }
        public void Write(int value) { Raw(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(long value) { Raw(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(ulong value) { Raw(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(double value) { Raw(value.ToString("R", CultureInfo.InvariantCulture)); }
        public void Write(decimal value) { Raw(value.ToString(CultureInfo.InvariantCulture)); }
        public void Write(string value) { Raw(value == null ? "null" : Quote(value)); }

        public void WritePropertyName(string name)
        {
            Check(Condition.Property);
            if (context.Count++ > 0)
            {
                writer.Write(',');
            }
            writer.Write(Quote(name));
            writer.Write(':');
            context.ExpectingValue = true;
        }

        public void WriteArrayStart()
        {
            BeforeValue();
            writer.Write('[');
            contexts.Push(context);
            context = new Context { InArray = true };
        }

        public void WriteArrayEnd()
        {
            Check(Condition.InArray);
            writer.Write(']');
            // Returns to the enclosing frame, and AfterValue then counts the whole array as one
            // finished value there.
            context = contexts.Pop();
            AfterValue();
        }

        public void WriteObjectStart()
        {
            BeforeValue();
            writer.Write('{');
            contexts.Push(context);
            context = new Context { InObject = true };
        }

        public void WriteObjectEnd()
        {
            Check(Condition.InObject);
            writer.Write('}');
            context = contexts.Pop();
            AfterValue();
        }

        public override string ToString()
        {
            return writer.ToString();
        }
    }
}
