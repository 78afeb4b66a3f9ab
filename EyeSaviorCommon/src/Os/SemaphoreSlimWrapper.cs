/*
 * Pairs a SemaphoreSlim acquire with a release on disposal: the caller waits through Wait or
 * WaitAsync, and disposing the wrapper, typically via using, releases one slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace EyeSaviorCommon.Os
{
    public class SemaphoreSlimWrapper : IDisposable
    {
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Stays default (CancellationToken.None) with the one-argument constructor, so WaitAsync
        /// then cannot be cancelled.
        /// </summary>
        private readonly CancellationToken _cancellationToken;

        public SemaphoreSlimWrapper(SemaphoreSlim sema)
        {
            _semaphore = sema;
        }


        public SemaphoreSlimWrapper(SemaphoreSlim sema, CancellationToken ct)
        {
            _semaphore = sema;
            _cancellationToken = ct;
        }

        /// <summary>
        /// Blocks without the stored token.
        /// </summary>
        public void Wait()
        {
            _semaphore.Wait();
        }

        public async Task WaitAsync()
        {
            // A cancelled token throws OperationCanceledException, and no slot is taken.
            await _semaphore.WaitAsync(_cancellationToken);
        }

        /// <summary>
        /// Each call releases one slot, so it should follow exactly one completed wait.
        /// </summary>
        public void Dispose()
        {
            _semaphore.Release();
        }
    }
}
