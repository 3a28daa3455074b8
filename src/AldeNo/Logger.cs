using System;

namespace AldeNo
{
    /// <summary>
    /// Writes each message as one line to standard error.
    /// </summary>
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        public void Info(string message)
        {
            Console.Error.WriteLine("INFO " + message);
        }

        public void Error(Exception exception)
        {
            Console.Error.WriteLine("ERROR " + exception.GetType().Name + ": " + exception.Message);
        }
    }
}
