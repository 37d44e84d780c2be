/*
 * Collapses bursts of file system events into one handler call. The first event starts a timer due
 * after the interval; later events are only pushed onto a stack, because the timer is not
 * restarted while it exists. When the timer fires on a thread-pool thread it is disposed, the
 * newest event goes to the handler and the older ones are dropped. With a 1000 ms interval, events
 * at 0, 200 and 700 ms give one call near 1000 ms that carries the 700 ms event.
 */
using System.Threading;
using System.Collections;
using System.IO;


namespace Sage.UI.Desktop
{
	internal class FileSystemEventDamper
	{
		private int _interval;
		private Timer _timer;
		private Stack _events = new Stack();
        private FileSystemEventHandler _handler;

		internal FileSystemEventDamper(int timerInterval, FileSystemEventHandler handler)
		{
			_interval = timerInterval;
            _handler  = handler;
		}

        private FileSystemEventDamper()
        {
            
        }

		internal void ProcessEvent(object o, FileSystemEventArgs args)
		{
			PushEvent(o, args);

			CreateTimer();
		}

		private void CreateTimer()
		{
			lock(this)
			{
				if (_timer == null)
				{
					_timer = new Timer(new TimerCallback(TimerFired),
										  null,
										  _interval,
                                          _interval);
				}
			}
		}
		private void DestroyTimer()
		{
			lock(this)
			{
				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
				
			}
		}

		private void PushEvent(object o, FileSystemEventArgs args)
		{
			lock(_events)
			{
				_events.Push(new FileSystemEventDamperArgs(o, args));
			}
		}

        /// <summary>
        /// The handler runs while the stack lock is held, so events raised during the call wait
        /// until it returns.
        /// </summary>
        private void PopExecuteAndClearEvent()
		{
			lock(_events)
			{
                if (_events.Count > 0)
                {
                    FileSystemEventDamperArgs args = 
                                    (FileSystemEventDamperArgs) _events.Pop();
                    
                    if (args != null)
                    {
                        _handler(args.Sender, args.Args);
                        
                        _events.Clear();
                    }
			    }
			}
		}

		private void TimerFired(object o)
		{
			DestroyTimer();
            PopExecuteAndClearEvent();
		}

		private class FileSystemEventDamperArgs
		{
			internal FileSystemEventDamperArgs(object o, FileSystemEventArgs args)
			{
				Sender = o;
				Args = args;
			}
			internal object Sender;
			internal FileSystemEventArgs Args;
		}
	}
}
