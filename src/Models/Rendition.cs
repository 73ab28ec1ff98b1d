/*
 * Holds a URL together with a size stored as a long.
 */
using System;

namespace Fenrito.TV.App.Models
{
    public class Rendition
    {
        public Uri Url { get; set; }

        public long Size { get; set; }
    }
}
