// Stand-in for PascalABC.NET's runtime module PABCSystem: only the members that Simple robot calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace PABCSystem
{
    public class Text
    {
        public string Name;
        public StreamReader Reader;
    }

    public static class PABCSystem
    {
        public static Dictionary<string, object> __CONFIG__ = new Dictionary<string, object>();

        public static void __InitModule__()
        {
        }

        public static void __FinalizeModule__()
        {
        }

        public static void TextFileInit(ref Text f)
        {
            f = new Text();
        }

        public static void Assign(Text f, string name)
        {
            f.Name = name;
        }

        public static void Reset(Text f)
        {
            if (f.Reader != null) f.Reader.Dispose();
            f.Reader = new StreamReader(f.Name);
        }

        public static bool Eof(Text f)
        {
            return f.Reader.EndOfStream;
        }

        public static void Readln(Text f, ref string s)
        {
            s = f.Reader.ReadLine();
        }

        // The rest of the terminal's line that Read has not taken; null before the line is read.
        static string line;

        public static void Read(ref string s)
        {
            if (line == null) line = Console.ReadLine() ?? "";
            s = line;
            line = "";
        }

        public static void Readln()
        {
            if (line == null) Console.ReadLine();
            line = null;
        }

        public static int Pos(string subs, string s, int from)
        {
            return s.IndexOf(subs, from - 1, StringComparison.Ordinal) + 1;
        }

        public static void Delete(ref string s, int index, int count)
        {
            s = s.Remove(index - 1, count);
        }

        public static int StrToInt(string s)
        {
            return int.Parse(s);
        }

        public static void Sleep(int ms)
        {
            Thread.Sleep(ms);
        }

        public static void Halt()
        {
            Environment.Exit(0);
        }
    }
}
