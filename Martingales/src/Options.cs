/*
 * Stores command-line options in a dictionary, keeping each value as a double when it parses as
 * one and as a string otherwise. Parse reads alternating "-key value" tokens. clone re-adds every
 * value through its string form. Get casts a value to the requested type and falls back to that
 * type's default.
 */
using System;
using System.Collections.Generic;

namespace Martingales
{
    /// <summary>
    /// Handle input parameters for the martingale tests
    /// Idea of a native Java library that I loved: option = Options.Parse(args)
    /// option.clone().add("e",".95F") etc.
    /// </summary>
    public class Options
    {
        Dictionary<string, dynamic> options;
        public Options()
        {
            options = new Dictionary<string, dynamic>();
        }
        public int NumParams
        {
            get
            {
                return options.Count;
            }
        }

        public static Options Parse(string[] args)
        {
            Options o = new Options();
            int i = 0;
            while (i < args.Length)
            {
                if (!args[i].StartsWith("-"))
                {
                    throw new ArgumentException("All parameter keys should start with hyphen(-)");
                }
                // Only the first character is stripped, so "--x" becomes the key "-x".
                string key = args[i++].Substring(1);
                if (i == args.Length) throw new ArgumentException("Parameter key -" + key + " has no value");
                string v = args[i++];
                o.Add(key, v);
            }
            return o;
        }
        public Options clone()
        {
            Options o = new Options();
            foreach(string k in this.options.Keys)
            {
                // Each value is turned back into a string and reparsed by Add, so numbers remain
                // doubles in the copy.
                o.Add(k, "" + options[k]);
            }
            return o;
        }

        public void Add(string k, string v)
        {
            dynamic val;
            double d;
            if (double.TryParse(v, out d))
            {
                val = d;
            }
            else
            {
                val = v;
            }
            // A repeated key replaces the earlier value, so the last occurrence on the command
            // line wins.
            if (options.ContainsKey(k)) options.Remove(k);
            options.Add(k, val);
        }
        public  T Get<T>(string k)
        {
            try
            {
                // Any failure, including a missing key or an impossible cast, is caught and yields
                // default(T): 0 for int and null for string.
                T val = (T)options[k];
                return val;
            }
            catch(Exception)
            {
            }
            return default(T);
        }
    }
}
