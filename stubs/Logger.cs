// Stand-in for the maker's logging library, which is outside this project: it writes each
// error as one line to standard error, so the real assembly can take its place.
using System;

namespace Alsaren.IUS.Common.Log
{
    public static class Logger
    {
        public static void WriteLineError(string message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
