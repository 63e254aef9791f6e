/*
 * Detects, decompresses and compresses gzip data in memory with the framework's GZipStream, each
 * call taking and returning whole byte arrays.
 */
using System.IO;
using System.IO.Compression;

namespace BackendLibrary.Backend.Utils {
    internal class Gzip {
        #region Interface
        public static bool IsGzipped(byte[] bytes) {
            if (bytes == null || bytes.Length < 2)
                return false;
            return (bytes[0] == 0x1f && bytes[1] == 0x8b);
        }

        public static byte[] Decompress(byte[] bytes) {
            using (var gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            {
                var buffer = new byte[4096];
                using (var memStreamResult = new MemoryStream())
                {
                    int nBytesRead;
                    // Reads up to 4096 bytes per pass and stops when Read returns 0, which marks
                    // the end of the decompressed data.
                    do {
                        nBytesRead = gzip.Read(buffer, 0, 4096);
                        if (nBytesRead > 0)
                            memStreamResult.Write(buffer, 0, nBytesRead);
                    } while (nBytesRead > 0);
                    return memStreamResult.ToArray();
                }
            }
        }

        public static byte[] Compress(byte[] bytes) {
            using (var ms = new MemoryStream()) {
                // leaveOpen is true so ms stays usable after gzip is disposed; that disposal
                // writes the gzip trailer, so it must happen before ms.ToArray is read.
                using (var gzip = new GZipStream(ms, CompressionMode.Compress, true)) {
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return ms.ToArray();
            }
        }
        #endregion
    }
}
