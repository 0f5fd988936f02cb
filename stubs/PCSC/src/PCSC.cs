// Stand-in for the pcsc-sharp library (namespace PCSC): the smart-card context and its states.
// This machine has no card reader, so a context lists no readers.
using System;

namespace PCSC
{
    public enum SCardScope
    {
        User,
        Terminal,
        System,
    }

    [Flags]
    public enum SCRState
    {
        Unaware = 0,
        Unavailable = 0x0008,
        Empty = 0x0010,
        Present = 0x0020,
    }

    public interface ISCardContext : IDisposable
    {
        string[] GetReaders();
    }

    public class ContextFactory
    {
        public static ContextFactory Instance { get; } = new ContextFactory();

        public ISCardContext Establish(SCardScope scope)
        {
            return new SCardContext();
        }

        private class SCardContext : ISCardContext
        {
            public string[] GetReaders()
            {
                return new string[0];
            }

            public void Dispose()
            {
            }
        }
    }
}
