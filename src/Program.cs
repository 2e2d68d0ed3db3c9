/*
 * Parses command-line parameters against a table of names, flags, defaults and descriptions, then
 * sends either a site delete or a site update through satinPost and turns the post result into the
 * process exit code. Parameters are read twice: first only to get the base path for G, then for
 * everything else. In update mode, an optional command file of '|'-separated key=value pairs
 * overrides parsed values before posting.
 */
using System;
using System.IO;
using Library;

namespace satin_ticket_set
{
    internal class Program
    {
        /// <summary>
        /// Each row holds a name, a one-letter flag, a default and help text; the "command" default
        /// "***" is the marker tested before reading a command file.
        /// </summary>
        private static string[,] parameters = new string[6, 4]{
                {   "path", "o", G.getExecutablePath(), "Satin base path"},
                {   "site#", "o", "0", "Site ID"},
                {   "mode", "m", "update", "update/delete"},
                {   "update", "o", "", "YYYY/MM/DD"},
                {   "name", "o", "", "Site name"},
                {   "command", "o", "***", "command file path contents eg- site#=1234567889|update=2015/06/23|name=Demonstration Motor Inn|"},
        };

        private static int Main(string[] args)
        {
            var p0 = G.getParameters(args, parameters);
            var g = new G("satin-ticket-set", "ticket-set.txt", p0["path"]);
            var p = G.getParameters(args, parameters);
            if (p.ContainsKey("help"))
            {
                g.help(parameters);
                return 503;
            }
            if (p.ContainsKey("error"))
            {
                g.WriteLog("Error: " + p["error"]);
                g.help(parameters);
                return 500;
            }

            g.write_header("", p);
            // Delete mode sends only site#, so update, name and any command file are ignored.
            if (p["mode"] == "delete")
            {
                var sp = new satinPost();
                sp.add("action", "update-site-delete");
                sp.add("site", p["site#"]);
                int res = sp.post(g.WriteLog);
                // Result 0 gives exit code 1, result 500 gives 2002, and any other result gives
                // 2001.
                if (res == 0) return 1;
                if (res == 500) return 2002;
                return 2001;
            }
            if (p["command"] != "***")
            {
                if (!File.Exists(p["command"]))
                {
                    g.WriteLog("File "+p["command"]+" does not exist");
                    return 501;
                }
                try
                {
                    var f = new StreamReader(File.Open(p["command"],FileMode.Open));
                    var v = f.ReadToEnd();
                    // For "site#=12|name=Inn|" this gives three parts; the empty last part has no
                    // '=' and is skipped, and any text after a second '=' in a part is dropped.
                    var parts = v.Split('|');
                    for (int c = 0; c < parts.Length; c++)
                    {
                        var split = parts[c].Split('=');
                        if (split.Length > 1) p[split[0]] = split[1];
                    }
                    f.Close();
                }
                catch (Exception)
                {
                    g.WriteLog("Error in command file");
                    return 502;
                }
            }
            // Sends the parameter values after any command-file overrides.
            var sp1 = new satinPost();
            sp1.add("action", "update-site");            
            sp1.add("site", p["site#"]);
            sp1.add("update", p["update"]);
            sp1.add("name", p["name"]);
            int res1 = sp1.post(g.WriteLog);
            if (res1 == 0) return 1;
            if (res1 == 500) return 2002;
            return 2001;
        }
    }
}
