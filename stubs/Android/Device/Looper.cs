// Stand-in for Android's main looper: the phone's one UI thread, running posted work in order. Its
// SynchronizationContext is current on that thread, so the app's awaits resume there; it counts the async void
// operations in flight so the device can tell when the app has settled. A throw from the app's work stops the
// app, as an uncaught exception does on Android.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace DeviceStandIn
{
	// A command the device cannot carry out (no such element, no dialog open, ...); the app is not touched.
	public class DeviceException : Exception
	{
		public DeviceException(string message) : base(message) { }
	}

	public sealed class Looper : SynchronizationContext
	{
		readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		readonly Action afterEach;
		readonly Stopwatch clock = Stopwatch.StartNew();
		readonly Thread thread;
		long lastActivity;
		int busy, operations;

		public Looper(Action afterEach)
		{
			this.afterEach = afterEach;
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public Exception Crash { get; private set; }
		public bool Stopped => queue.IsAddingCompleted;

		void Loop()
		{
			SetSynchronizationContext(this);
			foreach (var work in queue.GetConsumingEnumerable())
			{
				if (Stopped)
					continue;
				Volatile.Write(ref busy, 1);
				try
				{
					work();
					afterEach();
				}
				catch (Exception e)
				{
					Crash = e;
					queue.CompleteAdding();
				}
				finally
				{
					Touch();
					Volatile.Write(ref busy, 0);
				}
			}
		}

		void Touch() => Volatile.Write(ref lastActivity, clock.ElapsedMilliseconds);

		public override void Post(SendOrPostCallback d, object state)
		{
			Touch();
			try { queue.Add(() => d(state)); }
			catch (InvalidOperationException) { }
		}

		public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

		public override void OperationStarted() => Interlocked.Increment(ref operations);

		public override void OperationCompleted()
		{
			Interlocked.Decrement(ref operations);
			Touch();
		}

		public override SynchronizationContext CreateCopy() => this;

		// Runs the action on the main thread and waits for it; a DeviceException comes back to the caller.
		public void Invoke(Action action)
		{
			if (Thread.CurrentThread == thread)
			{
				action();
				return;
			}
			Exception refused = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(_ =>
				{
					try { action(); }
					catch (DeviceException e) { refused = e; }
					finally { done.Set(); }
				}, null);
				while (!done.Wait(50) && !Stopped) { }
			}
			if (refused != null)
				throw refused;
		}

		// Waits until nothing is queued or running, no async void operation is in flight (unless the app waits
		// for the user), and nothing has happened for the quiet spell; false when maxMs passed first.
		public bool WaitIdle(int quietMs, int maxMs, Func<bool> waitsForUser)
		{
			var start = clock.ElapsedMilliseconds;
			while (!Stopped)
			{
				var now = clock.ElapsedMilliseconds;
				if (queue.Count == 0 && Volatile.Read(ref busy) == 0 && now - Volatile.Read(ref lastActivity) >= quietMs
					&& (Volatile.Read(ref operations) <= 0 || waitsForUser()))
					return true;
				if (now - start > maxMs)
					return false;
				Thread.Sleep(10);
			}
			return true;
		}

		public void Quit() => queue.CompleteAdding();
	}
}
