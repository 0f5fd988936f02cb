/*
 * Runs an action once on a background thread after a delay that each call pushes back, so a burst
 * of calls gives one invocation after the last one. TriggerInMs and the polling thread share the
 * trigger time and the thread field under one lock.
 */
using System;
using System.Threading;

namespace AlleRo
{
    public class DelayedThread
    {
        private DateTime _triggerTime;
        private Thread _checkingThread;
        private int _sleepTime = 50;
        private readonly Action _triggerAction;
        private readonly object _lock = new object();

        public DelayedThread(Action triggerAction)
        {
            _triggerAction = triggerAction;
        }
        public void TriggerInMs(int ms)
        {
            lock (_lock)
            {
                _triggerTime = DateTime.Now.AddMilliseconds(ms);
                // A thread that is already running reads the new trigger time on its next poll, so
                // moving the deadline is all that is needed here.
                if (_checkingThread != null)
                    return;

                _checkingThread = new Thread(delegate ()
                {
                    do
                    {
                        Thread.Sleep(_sleepTime);
                    } while (!ReadyToFire());

                    _triggerAction.Invoke();
                });

                _checkingThread.Start();
            }
        }

        private bool ReadyToFire()
        {
            lock (_lock)
            {
                if (DateTime.Now <= _triggerTime)
                    return false;
                // The thread field is cleared while the lock is held, so a call arriving after
                // this point starts a new thread rather than being absorbed by one that is about
                // to finish.
                _checkingThread = null;
                return true;
            }
        }
    }

}
