/*
 * Describes event maps: each has an error preference, a dictionary of events keyed by Guid whose
 * entries list plugin Ids, and an optional icon file in its folder. A separate comparer defers
 * equality and hashing of media info to the type's own Equals and GetHashCode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace BraviDor.Data
{
    public class EventMap
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        internal string Path { get; set; }
        public ActionPreference ErrorActionPreference { get; set; }
        public Dictionary<Guid, BraviDor.Data.EventMapEvent> Events { get; set; }

        /// <summary>
        /// Copies the loaded bitmap so the one read from disk can be disposed, releasing icon.png.
        /// Returns null when Path holds no icon.png.
        /// </summary>
        public Image GetIcon()
        {
            Image image = null;
            var iconPath = System.IO.Path.Combine(Path, "icon.png");
            if (File.Exists(iconPath))
            {
                using (Bitmap bitmap = new Bitmap(iconPath))
                {
                    image = new Bitmap(bitmap);
                }
            }
            return image;
        }

        public EventMap()
        {
            Id = Guid.NewGuid();
            Events = new Dictionary<Guid, EventMapEvent>();
        }
    }

    public class EventMapEvent
    {
        public List<Guid> Plugins { get; set; }
        public EventMapEvent()
        {
            Plugins = new List<Guid>();
        }
    }

    public class MediaComparer : IEqualityComparer<MediaInfo>
    {
        public bool Equals(MediaInfo x, MediaInfo y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(MediaInfo obj)
        {
            return obj.GetHashCode();
        }
    }
}
