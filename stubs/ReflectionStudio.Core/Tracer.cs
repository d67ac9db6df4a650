// Stand-in for the host shell's error trace: writes the error to standard error.
using System;

namespace ReflectionStudio.Core.Helpers
{
    public static class Tracer
    {
        public static void Error(string message, Exception exception)
        {
            Console.Error.WriteLine("ERROR " + exception.Message + Environment.NewLine + message);
        }
    }
}
