/*
 * Tests of the utility library: the text compare strategies, byte size formatting, a block-wise
 * file copy with progress, the directory copier driven by a controllable file copier, and small
 * helpers. Temporary folders are named with a GUID and removed in Dispose or finally. Each
 * assertion states a rule that the library code has to keep, such as where size units roll over or
 * how progress adds up across files.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Utilities.Command;
using Utilities.Comparer.TextComparer;
using Utilities.Extensions;
using Utilities.Helper;
using Utilities.IO.DirectoryCopier;
using Utilities.IO.FileCopier;
using Xunit;

namespace Tests
{
    public class TextCompareStrategyTests
    {
        public static IEnumerable<object[]> Faelle()
        {
            // strategy, searchText, textToSearchIn, expected
            yield return new object[] { new TextCompareStrategyContainsCaseSensitive("c"), "bC", "AbCd", true };
            yield return new object[] { new TextCompareStrategyContainsCaseInsensitive("c"), "bc", "AbCd", true };
            yield return new object[] { new TextCompareStrategyStartsWithCaseSensitive("s"), "Ab", "Abc", true };
            yield return new object[] { new TextCompareStrategyStartsWithCaseInsensitive("s"), "aB", "Abc", true };
            yield return new object[] { new TextCompareStrategyEndsWithCaseSensitive("e"), "bc", "Abc", true };
            yield return new object[] { new TextCompareStrategyEndsWithCaseInsensitive("e"), "BC", "Abc", true };
            // The case-sensitive exact match fails on "Abc" against "abc", while the insensitive
            // row below succeeds, which isolates the case rule.
            yield return new object[] { new TextCompareStrategyExactMatchCaseSensitive("x"), "Abc", "abc", false };
            yield return new object[] { new TextCompareStrategyExactMatchCaseInsensitive("x"), "Abc", "abc", true };
            // A null search text must give false, not throw.
            yield return new object[] { new TextCompareStrategyContainsCaseInsensitive("n"), null, "abc", false };
        }

        [Theory]
        [MemberData(nameof(Faelle))]
        public void CompareFindsSearchTextInTextToSearchIn(ITextCompareStrategy strategy, string searchText, string textToSearchIn, bool expected)
        {
            Assert.Equal(expected, strategy.Compare(searchText, textToSearchIn));
        }
    }

    public class BytesConverterTests
    {
        [Fact]
        public void SizeSuffixPicksUnitAndRollsOverBelowNextUnit()
        {
            // The invariant culture fixes the decimal point, so the expected "1.5" is not rendered
            // with a comma.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("0 bytes", BytesConverter.ConvertBytesToSizeSuffix(0, 1));
            // 1536 / 1024 = 1.5, shown with one decimal place.
            Assert.Equal("1.5 KB", BytesConverter.ConvertBytesToSizeSuffix(1536, 1));
            // 1024000 bytes is only 1000 KB, yet the test expects 1024000 / 1048576 = 0.9765…
            // rounded to "0.98 MB": the unit rolls over once the value reaches 1000 of the current
            // one.
            Assert.Equal("0.98 MB", BytesConverter.ConvertBytesToSizeSuffix(1000 * 1024, 2));
            // 2 * 1024 * 1024 bytes in the fixed MEGABYTES unit is 2, printed with two decimals
            // and no suffix.
            Assert.Equal("2.00", BytesConverter.ConvertBytesToEinheit(2 * 1024 * 1024, BytesConverter.Einheit.MEGABYTES, 2));
            // A negative number of decimals must throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => BytesConverter.ConvertBytesToSizeSuffix(1, -1));
        }
    }

    public class FileInfoExtensionsTests : IDisposable
    {
        private readonly string _ordner = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public FileInfoExtensionsTests() => Directory.CreateDirectory(_ordner);

        public void Dispose() => Directory.Delete(_ordner, true);

        [Fact]
        public void CopyToCopiesContentAndReportsProgressPerBlock()
        {
            // 1 MiB plus 10 bytes, with values cycling 0 to 255 so that a shifted or dropped block
            // would change the content.
            var inhalt = Enumerable.Range(0, 1024 * 1024 + 10).Select(i => (byte)i).ToArray();
            var quelle = Path.Combine(_ordner, "a.bin");
            File.WriteAllBytes(quelle, inhalt);
            var fortschritt = new List<long>();

            new FileInfo(quelle).CopyTo(new FileInfo(Path.Combine(_ordner, "b.bin")), fortschritt.Add);

            Assert.Equal(inhalt, File.ReadAllBytes(Path.Combine(_ordner, "b.bin")));
            // The test expects two reports for 1048586 bytes, 0 and 1048576: one per block, each
            // giving the bytes done before that block, so the final total is never reported.
            Assert.Equal(new long[] { 0, 1024 * 1024 }, fortschritt);
        }
    }

    public class DirectoryCopierTests : IDisposable
    {
        /// <summary>Copies at once, or, when told to wait, only when the test says so.</summary>
        private class TestFileCopier : IAsyncFileCopier
        {
            public event Action<long> CopiedBytesChanged;
            public event Action Completed;
            public event Action Canceled;
            public long TransferedBytes { get; private set; }
            public long TotalBytes { get; private set; }
            /// <summary>
            /// While Warten is set, CopyFile only records the target and returns, which leaves the
            /// job open until the test raises Canceled.
            /// </summary>
            public bool Warten;
            public bool CancelGerufen;
            public readonly List<string> Ziele = new List<string>();

            public void CopyFile(string source, string target, bool overWrite, bool nobuffering)
            {
                Ziele.Add(target);
                if (Warten) return;
                File.Copy(source, target, overWrite);
                // Total and transferred are both set to the file's length, so each file gives one
                // full progress value.
                TotalBytes = TransferedBytes = new FileInfo(target).Length;
                CopiedBytesChanged?.Invoke(TransferedBytes);
                Completed?.Invoke();
            }

            public void Cancel() => CancelGerufen = true;

            /// <summary>
            /// Lets the test raise Canceled the way a real copier would after Cancel.
            /// </summary>
            public void RaiseCanceled() => Canceled?.Invoke();
        }

        private readonly string _ordner = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _quelle;
        private readonly string _ziel;

        public DirectoryCopierTests()
        {
            _quelle = Path.Combine(_ordner, "quelle");
            _ziel = Path.Combine(_ordner, "ziel");
            // Source tree: a.txt (3 bytes), unter/b.txt (4 bytes) and the empty folder leer, so
            // the copy must recreate empty folders too.
            Directory.CreateDirectory(Path.Combine(_quelle, "unter"));
            Directory.CreateDirectory(Path.Combine(_quelle, "leer"));
            File.WriteAllText(Path.Combine(_quelle, "a.txt"), "abc");
            File.WriteAllText(Path.Combine(_quelle, "unter", "b.txt"), "defg");
        }

        public void Dispose() => Directory.Delete(_ordner, true);

        [Fact]
        public void CopyDirectoryCopiesNestedFilesAndRaisesCompleted()
        {
            var copier = new DirectoryCopier(new TestFileCopier());
            long kopiert = 0;
            var fertig = false;
            copier.CopiedBytesChanged += b => kopiert = b;
            copier.Completed += () => fertig = true;

            copier.CopyDirectory(_quelle, _ziel, false);

            Assert.True(fertig);
            // kopiert holds only the last reported value, so the directory copier must report a
            // running total: 3 + 4 = 7.
            Assert.Equal(7, kopiert);
            Assert.Equal("abc", File.ReadAllText(Path.Combine(_ziel, "a.txt")));
            Assert.Equal("defg", File.ReadAllText(Path.Combine(_ziel, "unter", "b.txt")));
            // The empty folder has to exist even though no file job leads into it.
            Assert.True(Directory.Exists(Path.Combine(_ziel, "leer")));
        }

        [Fact]
        public void CopyDirectoryThrowsWhenTargetExistsAndOverWriteIsFalse()
        {
            Directory.CreateDirectory(_ziel);
            // An existing target with overWrite false must throw IOException.
            Assert.Throws<IOException>(() => new DirectoryCopier(new TestFileCopier()).CopyDirectory(_quelle, _ziel, false));
        }

        [Fact]
        public void CancelStopsRemainingJobsAndRaisesCanceled()
        {
            var fileCopier = new TestFileCopier { Warten = true };
            var copier = new DirectoryCopier(fileCopier);
            var abgebrochen = 0;
            copier.Canceled += () => abgebrochen++;
            // With Warten set, the first file job never finishes, so the copier stays on it.
            copier.CopyDirectory(_quelle, _ziel, true);

            // Cancel is expected to reach the file copier, and the Canceled raised back by the
            // file copier must be passed on exactly once.
            copier.Cancel();
            fileCopier.RaiseCanceled();

            Assert.True(fileCopier.CancelGerufen);
            Assert.Equal(1, abgebrochen);
            // Only one target is recorded, so files are started one at a time and no further job
            // starts after the cancel.
            Assert.Single(fileCopier.Ziele);
        }
    }

    public class SmallHelperTests
    {
        [Fact]
        public void ConcurrentQueueClearEmptiesTheQueue()
        {
            var queue = new ConcurrentQueue<int>(new[] { 1, 2, 3 });
            // The queue must be empty after Clear, whatever it held before.
            queue.Clear();
            Assert.True(queue.IsEmpty);
        }

        [Fact]
        public void DelegateCommandRunsActionAndAsksPredicate()
        {
            object ausgefuehrt = null;
            // The predicate casts to int, so CanExecute is only ever called with ints in this
            // test.
            var command = new DelegateCommand(o => ausgefuehrt = o, o => (int)o > 1);
            command.Execute(5);
            Assert.Equal(5, ausgefuehrt);
            Assert.False(command.CanExecute(1));
            // Without a predicate, CanExecute is true for any parameter, null included.
            Assert.True(new DelegateCommand(o => { }).CanExecute(null));
        }

        [Fact]
        public void TryDownloadFileCopiesALocalUriAndFailsForAMissingOne()
        {
            var ordner = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(ordner);
            try
            {
                var quelle = Path.Combine(ordner, "quelle.exe");
                File.WriteAllText(quelle, "inhalt");
                var helper = new TeamViewerDownloadHelper();

                // A file URI to a local file counts as a download: the helper copies it and
                // returns true.
                Assert.True(helper.TryDownloadFile(new Uri(quelle), Path.Combine(ordner, "ziel.exe")));
                Assert.Equal("inhalt", File.ReadAllText(Path.Combine(ordner, "ziel.exe")));
                // A missing source gives false rather than an exception.
                Assert.False(helper.TryDownloadFile(new Uri(Path.Combine(ordner, "fehlt.exe")), Path.Combine(ordner, "x.exe")));
            }
            finally
            {
                Directory.Delete(ordner, true);
            }
        }
    }
}
