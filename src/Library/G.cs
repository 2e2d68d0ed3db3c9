/*
 * Parses name=value command-line arguments against a table of parameter rows, prints usage from
 * the same table, and echoes log lines to the console while appending them with a timestamp to a
 * file under the given directory. The parsed dictionary can be passed to write_header to log every
 * setting.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Library
{
    public class G
    {
        private string name;
        private string logPath;

        public G(string name, string logFile, string path)
        {
            this.name = name;
            logPath = Path.Combine(path, logFile);
        }

        public static string getExecutablePath()
        {
            return AppContext.BaseDirectory;
        }

        /// <summary>
        /// Each parameters row is: name, "m" if mandatory, default value, help text. The result
        /// starts from the defaults, and argument values override them. Any problem is stored under
        /// the "error" key, so only the last problem found survives.
        /// </summary>
        public static Dictionary<string, string> getParameters(string[] args, string[,] parameters)
        {
            var p = new Dictionary<string, string>();
            for (int r = 0; r < parameters.GetLength(0); r++) p[parameters[r, 0]] = parameters[r, 2];
            var names = new List<string>(p.Keys);
            var given = new List<string>();
            foreach (var a in args)
            {
                // Splitting into at most two parts keeps later '=' in the value, so "out=a=b" sets
                // out to "a=b".
                var split = a.Split('=', 2);
                // The exact word "help" adds a "help" key with an empty value; callers must test
                // for the key.
                if (a == "help") p["help"] = "";
                else if (split.Length == 2 && names.Contains(split[0]))
                {
                    p[split[0]] = split[1];
                    given.Add(split[0]);
                }
                else p["error"] = "unknown argument " + a;
            }
            for (int r = 0; r < parameters.GetLength(0); r++)
            {
                // The check uses the given list, so a default value never satisfies a mandatory
                // parameter.
                if (parameters[r, 1] == "m" && !given.Contains(parameters[r, 0])) p["error"] = "missing " + parameters[r, 0] + "=";
            }
            return p;
        }

        public void WriteLog(string s)
        {
            Console.WriteLine(s);
            File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + s + Environment.NewLine);
        }

        public void help(string[,] parameters)
        {
            Console.WriteLine(name + " name=value ...");
            for (int r = 0; r < parameters.GetLength(0); r++)
            {
                var kind = parameters[r, 1] == "m" ? "mandatory" : "optional";
                Console.WriteLine(parameters[r, 0] + " (" + kind + ") " + parameters[r, 3] + ", default: " + parameters[r, 2]);
            }
        }

        public void write_header(string title, Dictionary<string, string> p)
        {
            // An empty title logs just the program name.
            WriteLog(title == "" ? name : name + " " + title);
            foreach (var kv in p) WriteLog(kv.Key + "=" + kv.Value);
        }
    }
}
