// Stand-in for the Xam.Plugin.Media package (not served here): photo picking for a device without a
// camera. PickPhotoAsync returns the file at CrossMedia.NextPhotoPath (set by a host or test), or null,
// meaning the user cancelled, when that is null.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A picked photo on disk; each GetStream opens the file anew.</summary>
    public class MediaFile : IDisposable
    {
        bool disposed;

        public MediaFile(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public string Path { get; }

        public Stream GetStream()
        {
            if (disposed) throw new ObjectDisposedException(nameof(MediaFile));
            return File.OpenRead(Path);
        }

        public void Dispose() => disposed = true;
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> PickPhotoAsync();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new NoCameraMedia();

        /// <summary>The file the next PickPhotoAsync returns; null makes it return null (cancelled).</summary>
        public static string NextPhotoPath { get; set; }

        sealed class NoCameraMedia : IMedia
        {
            public bool IsCameraAvailable => false;
            public bool IsTakePhotoSupported => false;
            public bool IsPickPhotoSupported => true;

            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> PickPhotoAsync()
            {
                var path = NextPhotoPath;
                if (path == null) return Task.FromResult<MediaFile>(null);
                if (!File.Exists(path)) throw new FileNotFoundException("No photo to pick", path);
                return Task.FromResult(new MediaFile(path));
            }

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) =>
                throw new NotSupportedException("This device has no camera (IsCameraAvailable is false)");
        }
    }
}
