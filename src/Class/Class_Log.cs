/*
 * Writes log messages to the trace listeners and to the console.
 */
using System;
using System.Diagnostics;
using System.Windows;

namespace TortaVik.Class
{
    public class Class_Log
    {
        /// <summary>
        /// Starts true and nothing here changes it, so v also writes to the console.
        /// </summary>
        bool Print = true;
        public Class_Log() { }
        /// <summary>
        /// Adds the "GAM-Log: " prefix, writes to the Trace listeners, then to the console when
        /// Print is true.
        /// </summary>
        public void v(string message)
        {
            message = "GAM-Log: " + message;
            Trace.WriteLine(message);
            if(Print)
             Console.WriteLine(message);
        }
        /// <summary>
        /// The h overloads write straight to the console, without prefix or Trace; the extra
        /// arguments fill the {0} to {3} placeholders in message.
        /// </summary>
        public void h(string message)
        {
            Console.WriteLine(message);
        }
        public void h(string message, object a)
        {
            Console.WriteLine(message, a);
        }
        public void h(string message, object a, object b)
        {
            Console.WriteLine(message, a, b);
        }
        public void h(string message, object a, object b, object c)
        {
            Console.WriteLine(message, a, b, c);
        }
        public void h(string message, object a, object b, object c, object d)
        {
            Console.WriteLine(message, a, b, c, d);
        }
    }
}
