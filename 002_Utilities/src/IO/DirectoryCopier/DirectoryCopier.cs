/*
 * Copies a directory tree by queuing one job per file and running the jobs one at a time on an
 * injected file copier. Each Completed event from the copier adds the file's size to a running
 * total and starts the next job. An empty queue raises Completed, and a set cancel flag drops the
 * queue and raises Canceled. Progress is the total of the finished files plus the bytes
 * transferred for the current file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Utilities.Annotations;
using Utilities.IO.FileCopier;

namespace Utilities.IO.DirectoryCopier
{
    public class DirectoryCopier : IAsyncDirectoryCopier
    {
        #region fields

        private long CopiedBytesWholeFiles { get; set; }
        /// <summary>
        /// Set by Cancel or by the copier's own cancellation and checked before each job; it is
        /// cleared once Canceled is raised.
        /// </summary>
        private bool _cancel;
        private readonly IAsyncFileCopier _fileCopier;
        private readonly Queue<CopyJob> _copyJobs = new Queue<CopyJob>();
        private bool _integrate;

        #endregion

        #region ctor

        public DirectoryCopier([NotNull] IAsyncFileCopier fileCopier)
        {
            if (fileCopier == null)
            {
                throw new ArgumentNullException("fileCopier");
            }
            _fileCopier = fileCopier;
            _fileCopier.CopiedBytesChanged += _fileCopier_CopiedBytesChanged;
            _fileCopier.Completed += _fileCopier_Completed;
            _fileCopier.Canceled += _fileCopier_Canceled;
        }
        #endregion

        #region implementation of IAsyncDirectoryCopier

        public event Action<long> CopiedBytesChanged;
        public event Action Completed;
        public event Action Canceled;

        public void CopyDirectory(string source, string target, bool overWrite, bool integrate = false)
        {
            // Without overWrite, an existing target is refused with an IOException before anything
            // is created.
            if (overWrite == false && Directory.Exists(target))
            {
                throw new IOException();
            }
            _integrate = integrate;
            // Jobs for the whole tree are queued, and its directories created, before the first
            // copy starts. Each subdirectory's files are queued ahead of its parent's files.
            CreateCopyJobs(source, target);
            CopiedBytesWholeFiles = 0;
            StartNextJob();
        }

        private void CreateCopyJobs(string source, string target)
        {
            DirectoryInfo dirInfoSource = new DirectoryInfo(source);
            DirectoryInfo dirInfoTarget = new DirectoryInfo(target);

            if (dirInfoSource.Exists)
            {
                //delete the target if it exists and should not be integrated
                if (dirInfoTarget.Exists && Directory.Exists(dirInfoTarget.FullName) && _integrate == false)
                {
                    dirInfoTarget.Delete(true);
                }
                dirInfoTarget.Create();

                //Copy all directories recursive
                var dirSourceInfos = dirInfoSource.GetDirectories();
                foreach (var dirSourceInfo in dirSourceInfos)
                {
                    CreateCopyJobs(dirSourceInfo.FullName, Path.Combine(dirInfoTarget.FullName, dirSourceInfo.Name));
                }

                //Copy all files in the directory
                var fileSourceInfos = dirInfoSource.GetFiles();
                foreach (var fileSourceInfo in fileSourceInfos)
                {
                    CopyJob copyJob = new CopyJob(fileSourceInfo.FullName, Path.Combine(dirInfoTarget.FullName, fileSourceInfo.Name));
                    _copyJobs.Enqueue(copyJob);
                }
            }
        }

        public void Cancel()
        {
            _cancel = true;
            _fileCopier.Cancel();
            // With jobs still queued, Canceled is raised later, when a copier event reaches
            // StartNextJob and finds the flag set. With no jobs queued, it is raised here.
            if (_copyJobs.Count < 1)
            {
                Canceled?.Invoke();
                _cancel = false;
            }
        }

        #endregion

        #region helper methods

        private void StartNextJob()
        {
            if (_cancel)
            {
                _copyJobs.Clear();
                Canceled?.Invoke();
                _cancel = false;
            }
            else if (_copyJobs.Count > 0)
            {
                var copyJob = _copyJobs.Dequeue();
                _fileCopier.CopyFile(copyJob.Source, copyJob.Target, true, false);
            }
            else
            {
                Completed?.Invoke();
            }
        }

        private void _fileCopier_CopiedBytesChanged(long obj)
        {
            // The argument is ignored. For example, 3 MB of finished files plus 512 KB of the
            // current file reports 3.5 MB.
            CopiedBytesChanged?.Invoke(CopiedBytesWholeFiles + _fileCopier.TransferedBytes);
        }

        private void _fileCopier_Canceled()
        {
            _cancel = true;
            StartNextJob();
        }

        private void _fileCopier_Completed()
        {
            CopiedBytesWholeFiles += _fileCopier.TotalBytes;
            CopiedBytesChanged?.Invoke(CopiedBytesWholeFiles);
            StartNextJob();
        }

        #endregion
    }
}
