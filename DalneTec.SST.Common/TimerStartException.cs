/*
 * Application exception for timer start failures, carrying only a message.
 */
using System;

namespace DalneTec.SST.Common
{
    public class TimerStartException : System.ApplicationException
    {
        public TimerStartException(string message) : base(message) { }
    }
}
