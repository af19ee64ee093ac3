// Stand-in for the maker's Lib.Transfer library (not available from any registry): copies a
// stream of known length to a file on the local disk, reporting progress.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Lib.Transfer
{
    public class StreamPath
    {
        public StreamPath(Stream stream, long length)
        {
            Stream = stream;
            Length = length;
        }

        public Stream Stream { get; }
        public long Length { get; }
    }

    public class LocalDiskPath
    {
        public LocalDiskPath(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class SourcePath
    {
        public SourcePath(StreamPath stream)
        {
            Stream = stream;
        }

        public StreamPath Stream { get; }
    }

    public class TargetPath
    {
        public TargetPath(LocalDiskPath disk)
        {
            Disk = disk;
        }

        public LocalDiskPath Disk { get; }
    }

    public class TransferPath
    {
        public TransferPath(SourcePath source, TargetPath target)
        {
            Source = source;
            Target = target;
        }

        public SourcePath Source { get; }
        public TargetPath Target { get; }
    }

    public class TransferProgressEventArgs : EventArgs
    {
        public long CurrSize { get; set; }
        public long? TotalSize { get; set; }
    }

    public class SimpleTransfer
    {
        private readonly TransferPath _path;

        public SimpleTransfer(TransferPath path)
        {
            _path = path;
        }

        public event EventHandler<TransferProgressEventArgs> Progress;

        public async Task TransferAsync()
        {
            var source = _path.Source.Stream;
            var buffer = new byte[81920];
            long done = 0;
            using (var target = File.Create(_path.Target.Disk.Path))
            {
                int read;
                while ((read = await source.Stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await target.WriteAsync(buffer, 0, read);
                    done += read;
                    Progress?.Invoke(this, new TransferProgressEventArgs { CurrSize = done, TotalSize = source.Length });
                }
            }
        }
    }
}
