/*
 * Reads commands from standard input, one a line, and hands each to Host until Execute returns
 * false; the end of input counts as quit. When input is redirected, each command is echoed after
 * "> " so the output reads as a transcript.
 */
using System;
using System.IO;
using System.Text;

namespace EF.Example
{
    public static class Program
    {
        public static void Main()
        {
            Console.SetOut(new LineWriter(Console.Out));
            Host host = new Host();
            host.Start();
            string line;
            do
            {
                line = Console.ReadLine() ?? "quit";
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            }
            while (host.Execute(line));
        }

        // As BepInEx's log does, each message of the plug-in stands on a line of its own.
        class LineWriter : TextWriter
        {
            readonly TextWriter output;
            public LineWriter(TextWriter output) => this.output = output;
            public override Encoding Encoding => output.Encoding;
            public override void Write(char value) => output.Write(value);
            public override void Write(string value) => output.WriteLine(value);
            public override void WriteLine(string value) => output.WriteLine(value);
        }
    }
}
