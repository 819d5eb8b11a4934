using System;
using System.IO;
using System.Threading.Tasks;
// ReSharper disable SwitchStatementMissingSomeCases
// ReSharper disable PossibleNullReferenceException

namespace Utilities.Extensions
{
    public static class FileInfoExtensions
    {
        /// <param name="file">The source fileInfo that should be copied</param>
        /// <param name="destination">The new fileInfo put the source fileInfo itself</param>
        /// <param name="progressCallback">Action that should be executed on write an amount of bytes</param>
        public static void CopyTo(this FileInfo file, FileInfo destination,
            Action<long> progressCallback)
        {
            // With two buffers, the next read fills one while the previous write still uses the
            // other. A buffer is never refilled before its write has been awaited.
            byte[] buffer1 = new byte[1024 * 1024]; // 1MB buffers

            byte[] buffer2 = new byte[1024 * 1024]; // 1MB buffers

            bool useBuffer1 = false;
            int currentBlockSize = 0;
            long fileLength = file.Length;

            Task writeTask = null;
            using (FileStream source = file.OpenRead())
            {
                using (FileStream destinationStream = destination.OpenWrite())
                {
                    // OpenWrite does not truncate, so setting the length also drops leftover bytes
                    // of a longer existing destination.
                    destinationStream.SetLength(source.Length); // Reserve file space


                    long totalBytes = 0;
                    // An empty source does no reads and never calls progressCallback.
                    while (totalBytes < fileLength)
                    {
                        // Reported before each block, so the callback gets 0 first and never the
                        // final total.
                        progressCallback(totalBytes);
                        currentBlockSize = source.Read(useBuffer1 ? buffer1 : buffer2, 0, 1024*1024);
                        writeTask?.Wait(); // Wait for the previous write to complete
                        writeTask = destinationStream.WriteAsync(useBuffer1 ? buffer1 : buffer2, 0, currentBlockSize);

                        useBuffer1 = !useBuffer1; // Switch buffers
                        totalBytes += currentBlockSize;
                    }
                    writeTask?.Wait(); // Wait for the final write operation
                }
            }
        }
    }
}
