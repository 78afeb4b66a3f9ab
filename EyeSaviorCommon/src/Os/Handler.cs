/*
 * Runs integer-coded messages as tasks, immediately or after a delay, and delivers each one to the
 * overridable HandleMessage; Post runs arbitrary actions as tasks. Each message task is stored
 * with its cancellation source in a list keyed by its code, and each posted task goes into a
 * separate list. A continuation removes each entry once its task ends, whatever the outcome.
 * RemoveMessages cancels all pending tasks for one code. The single semaphore _lock guards both
 * collections, both in the calling methods and inside the continuations.
 */
using EyeSaviorCommon.Extension;
using EyeSaviorCommon.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace EyeSaviorCommon.Os
{
    public class Handler
    {
        /// <summary>
        /// A one-slot semaphore used as a mutex; the continuations take it too, so removals never
        /// overlap with additions or lookups.
        /// </summary>
        private SemaphoreSlim _lock = new SemaphoreSlim(1);
        /// <summary>
        /// Lists are created on first use of a code and stay in the dictionary when empty, so
        /// HasMessages checks the count as well as the key.
        /// </summary>
        private Dictionary<int, List<TaskEntry>> _dictTasks = new Dictionary<int, List<TaskEntry>>();
        private List<TaskEntry> _tasks = new List<TaskEntry>();

        /// <summary>
        /// Handlerにメッセージがあるか
        /// 
        /// </summary>
        /// <param name="what"></param>
        /// <returns></returns>
        public bool HasMessages(int what)
        {
            using (var latch = new SemaphoreSlimWrapper(_lock))
            {
                latch.Wait();

                // True while any task registered for this code has not yet had its removal
                // continuation run, including tasks still sleeping before delivery.
                return _dictTasks.ContainsKey(what) &&_dictTasks[what].Count > 0;
            }
        }

        /// <summary>
        /// Message送信
        /// while sleep delay = (atMillis - Now)
        /// </summary>
        /// <param name="what"></param>
        /// <param name="atMillis"></param>
        /// <param name="async">true = Task async</param>
        public void SendEmptyMessageAtTime(int what, long atMillis, bool async = false)
        {
            // A target in the past gives a negative value, which ReserveTaskAsync treats as no
            // delay; for example, atMillis 1500 ms ahead of now gives sleepMs 1500.
            long sleepMs = atMillis - DateTime.Now.GetTicksMs();
            var cts = new CancellationTokenSource();
            Task task;
            if (async)
            {
                // Passing cts.Token to Task.Run as well means a cancellation before the pool
                // thread starts skips the work entirely.
                task = Task.Run(async () =>
                {
                    await ReserveTaskAsync(sleepMs, what, cts.Token);
                }, cts.Token);
            }
            else
            {
                // Without async and with no delay, HandleMessage runs on the calling thread before
                // this method returns.
                task = ReserveTaskAsync(sleepMs, what, cts.Token);
            }
            AddDictTasks(what, cts, task); //ignore await
        }

        /// <summary>
        /// 即座にMessage送信
        /// </summary>
        /// <param name="what"></param>
        public void SendEmptyMessage(int what)
        {
            var cts = new CancellationTokenSource();
            var task = ReserveTaskAsync(0, what, cts.Token);
            AddDictTasks(what, cts, task); //ignore await
        }

        /// <summary>
        /// Message送信
        /// sleepMs = 0だが async = trueの場合はTaskによるasyncとして行う。
        /// </summary>
        /// <param name="message"></param>
        public void Send(Message message)
        {
            var cts = new CancellationTokenSource();
            Task task = null;
            if (message.Async)
            {
                // ReserveTask blocks rather than awaits, which costs nothing here because the
                // delay is zero and the work already runs on a pool thread.
                task = Task.Run(() =>
                {
                    ReserveTask(0, message.What, cts.Token);
                }, cts.Token);
            }
            else
            {
                task = ReserveTaskAsync(0, message.What, cts.Token);
            }

            AddDictTasks(message.What, cts, task); //ignore await
        }

        /// <summary>
        /// 指定Action実行
        /// </summary>
        /// <param name="action"></param>
        public Task Post(Action<CancellationToken> action, bool async = false)
        {
            var cts = new CancellationTokenSource();
            Task task;
            if (async)
            {
                task = Task.Run(async () =>
                {
                    await PerformPostAction(action, cts.Token);
                });
            }
            else
            {
                task = PerformPostAction(action, cts.Token);
            }

            AddTasks(task, cts); //ignore await

            // Callers can await this to observe the action's completion or its exception.
            return task;
        }

        private void AddTasks(Task task, CancellationTokenSource cts)
        {
            using (var latch = new SemaphoreSlimWrapper(_lock))
            {
                latch.Wait();

                _tasks.Add(new TaskEntry(task, cts));

                // The continuation runs after completion, fault or cancellation alike, and looks
                // the entry up by task identity.
                task.ContinueWith(_ => {
                    using (var latchInnner = new SemaphoreSlimWrapper(_lock))
                    {
                        latchInnner.Wait();

                        TaskEntry target = _tasks.Find(t => t.Task.Equals(task));
                        if (target != null)
                        {
                            _tasks.Remove(target);
                        }
                        Trace.WriteLine(DebugUtil.TimeStamp + " HandlerCount " + _tasks.Count);
                    }
                });

                Trace.WriteLine(DebugUtil.TimeStamp + " HandlerCount " + _tasks.Count);
            }
        }

        /// <summary>
        /// Declared async without an await, so the action runs synchronously on the caller's
        /// thread, and any exception it throws is captured in the returned task instead of
        /// propagating.
        /// </summary>
        public async Task PerformPostAction(Action<CancellationToken> action, CancellationToken ct)
        {
            action.Invoke(ct);
        }

        private void AddDictTasks(int what, CancellationTokenSource cts, Task task)
        {
            using (var latch = new SemaphoreSlimWrapper(_lock))
            {
                latch.Wait();

                if (!_dictTasks.ContainsKey(what))
                {
                    _dictTasks[what] = new List<TaskEntry>();
                }

                var item = new TaskEntry(task, cts);
                _dictTasks[what].Add(item);

                // Removes this exact entry from whatever list is current for the code; if
                // RemoveMessages has since swapped in a new list, the entry is absent and Remove
                // does nothing.
                task.ContinueWith(_ => {
                    using (var latchInnner = new SemaphoreSlimWrapper(_lock))
                    {
                        latchInnner.Wait();

                        _dictTasks[what].Remove(item);
                        Trace.WriteLine(DebugUtil.TimeStamp + " HandlerWhat " + what + " HandlerCount " + _dictTasks[what].Count);
                    }
                });

                Trace.WriteLine(DebugUtil.TimeStamp + " HandlerWhat " + what + " HandlerCount " + _dictTasks[what].Count);
            }
        }
        
        /// <summary>
        /// 予約処理を遅延実行する
        /// </summary>
        /// <param name="sleepMs"></param>
        /// <param name="what"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task ReserveTaskAsync(long sleepMs, int what, CancellationToken ct)
        {
            if (sleepMs > 0)
            {
                // A cancellation during the wait throws here, so the task ends cancelled and
                // HandleMessage is not called.
                await Task.Delay(TimeSpan.FromMilliseconds(sleepMs), ct);
            }

            // Catches a cancellation requested when there was no delay, or just as the delay
            // finished.
            ct.ThrowIfCancellationRequested();

            // HandleMessage runs on whichever thread reaches this point, so several messages may
            // be handled concurrently.
            this.HandleMessage(new Message()
            {
                What = what
            });
        }

        private void ReserveTask(long sleepMs, int what, CancellationToken ct)
        {
            if (sleepMs > 0)
            {
                Task.Delay(TimeSpan.FromMilliseconds(sleepMs), ct).Wait();
            }

            ct.ThrowIfCancellationRequested();

            this.HandleMessage(new Message()
            {
                What = what
            });
        }

        /// <summary>
        /// 送信されたMessageを削除する
        /// </summary>
        /// <param name="what"></param>
        public void RemoveMessages(int what)
        {
            using (var latch = new SemaphoreSlimWrapper(_lock))
            {
                latch.Wait();

                if (_dictTasks.ContainsKey(what))
                {
                    _dictTasks[what].
                        ForEach(t => t.CancellationSource.Cancel());
                    // Swapping in a fresh list, rather than waiting for the cancelled tasks'
                    // continuations, makes HasMessages report false for this code immediately.
                    _dictTasks[what] = new List<TaskEntry>();
                    Trace.WriteLine(DebugUtil.TimeStamp + " HandlerWhat " + what + " HandlerCount " + _dictTasks[what].Count);
                }
            }
        }

        /// <summary>
        /// 継承してメッセージ受け取る処理を行う
        /// </summary>
        /// <param name="message"></param>
        protected virtual void HandleMessage(Message message)
        {
        }

        /// <summary>
        /// Pairs a task with the source whose token it observes, so RemoveMessages can cancel it.
        /// </summary>
        private class TaskEntry
        {
            public TaskEntry(Task task, CancellationTokenSource cancellationSource)
            {
                Task = task;
                CancellationSource = cancellationSource;
            }

            public Task Task { get; }

            public CancellationTokenSource CancellationSource { get; }
        }
    }
}
