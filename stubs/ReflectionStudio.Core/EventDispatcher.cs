// Stand-in for the host shell's status bar events: writes each status to standard output.
using System;

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType { Loading, Process }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public void RaiseStatus(string message, StatusEventType type)
        {
            Console.WriteLine(type + ": " + message);
        }
    }
}
