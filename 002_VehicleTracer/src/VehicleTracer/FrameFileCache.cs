namespace VehicleTracer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using VehicleTracerCommon.GUI;
    using VehicleTracerCommon.Interfaces;

    /// <summary>
    /// Frames kept as files in a folder of the temporary folder, so that a message's picture does
    /// not stay in memory. Caches with the same id share one folder; a cache without an id has its
    /// own. The folder goes when the last cache using it is disposed.
    /// </summary>
    internal class FrameFileCache : IFrameCache
    {
        private static readonly Dictionary<string, int> _users = new Dictionary<string, int>();
        private string _folder;

        public FrameFileCache()
        {
            SetId(null);
        }

        public void SetId(string id)
        {
            release();
            string name = string.IsNullOrEmpty(id) ? Guid.NewGuid().ToString("N") : fileName(id);
            _folder = Path.Combine(Path.GetTempPath(), "VehicleTracerFrames", name);
            lock (_users)
            {
                int count;
                _users.TryGetValue(_folder, out count);
                _users[_folder] = count + 1;
            }
            Directory.CreateDirectory(_folder);
        }

        public void AddFrame(string frameID, IImageHolder frame)
        {
            if (frame != null && !string.IsNullOrEmpty(frameID))
                frame.Save(path(frameID));
        }

        /// <summary>
        /// Null for a frame the cache does not hold.
        /// </summary>
        public IImageHolder GetFrame(string frameID)
        {
            if (string.IsNullOrEmpty(frameID) || !File.Exists(path(frameID)))
                return null;
            using (var stream = File.OpenRead(path(frameID)))
                return new ImageHolder(stream);
        }

        public void RemoveFrame(string frameID)
        {
            if (!string.IsNullOrEmpty(frameID) && File.Exists(path(frameID)))
                File.Delete(path(frameID));
        }

        public void Dispose()
        {
            release();
        }

        private string path(string frameID)
        {
            return Path.Combine(_folder, fileName(frameID));
        }

        private static string fileName(string id)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                id = id.Replace(c, '_');
            return id;
        }

        private void release()
        {
            if (_folder == null)
                return;
            bool last;
            lock (_users)
            {
                last = --_users[_folder] == 0;
                if (last)
                    _users.Remove(_folder);
            }
            if (last && Directory.Exists(_folder))
                Directory.Delete(_folder, true);
            _folder = null;
        }
    }
}
