using System;

namespace Utilities.IO.FileCopier
{
    /// <summary>
    /// Copies one file at a time and reports its progress; handed in by the caller of DirectoryCopier.
    /// </summary>
    public interface IAsyncFileCopier
    {
        event Action<long> CopiedBytesChanged;
        event Action Completed;
        event Action Canceled;

        long TransferedBytes { get; }
        long TotalBytes { get; }

        void CopyFile(string source, string target, bool overWrite, bool nobuffering);

        void Cancel();
    }
}
