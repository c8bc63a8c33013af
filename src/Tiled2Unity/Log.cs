/*
 * Static console logger. Report writes a message while Enabled is true, and the format overload
 * builds the string first, even when logging is disabled.
 */
using System;

namespace Tiled2Unity
{
    public static class Log
    {
        static readonly bool Enabled = true;

        public static void Report(string msg)
        {
            if (Enabled)
            {
                Console.WriteLine(msg);
            }
        }

        public static void Report(string fmt, params object[] args)
        {
            string msg = String.Format(fmt, args);
            Report(msg);
        }
    }
}
