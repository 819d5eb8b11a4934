/*
 * Empties a ConcurrentQueue by dequeuing until TryDequeue fails; items that other threads enqueue
 * meanwhile are drained too.
 */
using System.Collections.Concurrent;

namespace Utilities.Extensions
{
    public static class ConcurrentQueueExtensions
    {
        public static void Clear<T>(this ConcurrentQueue<T> queue)
        {
            while (queue.TryDequeue(out var item))
            {
                /* do nothing */
            }
        }        
    }
}
