/*
 * Contract for copying a directory tree with byte progress, completion and cancel events, and a
 * Cancel call.
 */
using System;

namespace Utilities.IO.DirectoryCopier
{
    public interface IAsyncDirectoryCopier
    {
        event Action<long> CopiedBytesChanged;
        event Action Completed;
        event Action Canceled;

        void CopyDirectory(string source, string target, bool overWrite, bool integrate = false);

        void Cancel();
    }
}
