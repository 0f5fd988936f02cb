/*
 * Offline mode events: Warning carries a message, Progress carries double progress data.
 */
using System;
using JalrotorThreadingLib;

namespace PsrClientLayer.Interfaces
{
    public interface IOfflineModeEvents
    {
        event EventHandler<MessageEventArgs> Warning;
        
        event EventHandler<DoubleProgressEventArgs> Progress;
    }
}
