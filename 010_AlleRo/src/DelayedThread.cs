using System;
using System.Threading;

namespace AlleRo
{
    /// <summary>
    /// Runs the action once after the last requested delay; calls made while waiting push the
    /// deadline back rather than starting another thread.
    /// </summary>
    public class DelayedThread
    {
        private DateTime _triggerTime;
        private Thread _checkingThread;
        private int _sleepTime = 50;
        private readonly Action _triggerAction;

        public DelayedThread(Action triggerAction)
        {
            _triggerAction = triggerAction;
        }
        public void TriggerInMs(int ms)
        {
            _triggerTime = DateTime.Now.AddMilliseconds(ms);
            if (_checkingThread != null)
                return;

            _checkingThread = new Thread(delegate ()
            {
                do
                {
                    // Polls every 50 ms, so the action can fire up to that much after the
                    // deadline.
                    Thread.Sleep(_sleepTime);
                } while (DateTime.Now <= _triggerTime);

                _triggerAction.Invoke();
                _checkingThread = null;
            });

            _checkingThread.Start();
        }
    }

}
