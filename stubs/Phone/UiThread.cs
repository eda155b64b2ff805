// Part of the phone stand-in: the app's one UI thread, a SynchronizationContext loop.
// BeginInvokeOnMainThread, StartTimer and every await on the UI thread post to it.
using System.Collections.Concurrent;

namespace Phone
{
    public sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new();
        readonly Thread thread;
        int running, operations;

        public UiThread(Action<Exception> crashed)
        {
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    try { callback(state); }
                    catch (Exception ex) { crashed(ex); }
                    finally { Interlocked.Decrement(ref running); }
                }
            }) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>True while a posted item waits or runs.</summary>
        public bool IsBusy => Volatile.Read(ref running) > 0;

        /// <summary>async void methods started on this thread and not yet finished.</summary>
        public int Operations => Volatile.Read(ref operations);

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref running);
            if (!queue.IsAddingCompleted)
                queue.Add((d, state));
        }

        /// <summary>
        /// Unlike the base SynchronizationContext, whose Send runs the delegate on the caller's
        /// thread and lets its exception through unchanged, a call from another thread here blocks
        /// until the UI thread has run it and rethrows its exception inside an AggregateException.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent) { d(state); return; }
            var done = new ManualResetEventSlim();
            Exception error = null;
            Post(_ => { try { d(state); } catch (Exception ex) { error = ex; } finally { done.Set(); } }, null);
            done.Wait();
            if (error != null)
                throw new AggregateException(error);
        }

        public void Invoke(Action action) => Send(_ => action(), null);

        public T Invoke<T>(Func<T> func)
        {
            T result = default;
            Send(_ => result = func(), null);
            return result;
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        public void Stop() => queue.CompleteAdding();
    }
}
