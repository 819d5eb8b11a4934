/*
 * Describes one file copy: a source path, a target path and an optional length that the
 * constructor defaults to null.
 */
namespace Utilities.IO.DirectoryCopier
{
    public class CopyJob
    {
        public string Source { get; private set; }
        public string Target { get; private set; }

        public long? FileLength { get; private set; }

        public CopyJob(string source, string target, long? fileLength = null)
        {
            Source = source;
            Target = target;
            FileLength = fileLength;
        }
    }
}
