/*
 * The toolbar's button images. No image files ship with the project: each image is a blank
 * placeholder (transparent, with a thin frame) drawn in code once and cached. Toolbar buttons
 * are 24x24, the search field's and drop-down's 16x16.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace PdfViewerControl
{
    internal static class ButtonImages
    {
        private static readonly string[] ToolbarButtons =
        {
            "email", "save", "bookmark", "documentinfo", "counterclockwise", "clockwise", "nextview", "previousview",
            "previouspage", "nextpage", "multipage", "singlepage", "zoomout", "zoomin", "print", "open",
        };
        private static readonly string[] SmallButtons = { "search", "previousfind", "nextfind", "options", "cancel", "select" };
        private static readonly string[] States = { "default", "hover", "disabled", "focus" };
        private static readonly Dictionary<string, Image> cache = new Dictionary<string, Image>();
        private static PlaceholderResourceManager resourceManager;

        /// <summary>
        /// Gives the placeholder for a known image name ("zoomin_hover"), null for any other.
        /// </summary>
        private sealed class PlaceholderResourceManager : ResourceManager
        {
            public override object GetObject(string name)
            {
                return GetImage(name);
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                return GetImage(name);
            }
        }

        public static ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new PlaceholderResourceManager()); }
        }

        private static int SizeOf(string name)
        {
            int cut = name.LastIndexOf('_');
            if (cut < 0 || System.Array.IndexOf(States, name.Substring(cut + 1)) < 0) return 0;
            string button = name.Substring(0, cut);
            if (System.Array.IndexOf(ToolbarButtons, button) >= 0) return 24;
            if (System.Array.IndexOf(SmallButtons, button) >= 0) return 16;
            return 0;
        }

        internal static Image GetImage(string name)
        {
            lock (cache)
            {
                Image image;
                if (name == null) return null;
                if (cache.TryGetValue(name, out image)) return image;
                int size = SizeOf(name);
                if (size == 0) return null;
                Bitmap bitmap = new Bitmap(size, size);
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(name.EndsWith("_disabled") ? Color.LightGray : Color.Gray))
                {
                    g.Clear(Color.Transparent);
                    g.DrawRectangle(pen, 2, 2, size - 5, size - 5);
                }
                cache[name] = bitmap;
                return bitmap;
            }
        }

        public static Image email_default { get { return GetImage("email_default"); } }
        public static Image save_default { get { return GetImage("save_default"); } }
        public static Image counterclockwise_default { get { return GetImage("counterclockwise_default"); } }
        public static Image documentinfo_default { get { return GetImage("documentinfo_default"); } }
        public static Image documentinfo_hover { get { return GetImage("documentinfo_hover"); } }
        public static Image search_default { get { return GetImage("search_default"); } }
        public static Image search_hover { get { return GetImage("search_hover"); } }
        public static Image search_disabled { get { return GetImage("search_disabled"); } }
        public static Image previousfind_default { get { return GetImage("previousfind_default"); } }
        public static Image previousfind_hover { get { return GetImage("previousfind_hover"); } }
        public static Image previousfind_disabled { get { return GetImage("previousfind_disabled"); } }
        public static Image nextfind_default { get { return GetImage("nextfind_default"); } }
        public static Image nextfind_hover { get { return GetImage("nextfind_hover"); } }
        public static Image nextfind_disabled { get { return GetImage("nextfind_disabled"); } }
        public static Image options_default { get { return GetImage("options_default"); } }
        public static Image options_hover { get { return GetImage("options_hover"); } }
        public static Image options_disabled { get { return GetImage("options_disabled"); } }
        public static Image cancel_default { get { return GetImage("cancel_default"); } }
        public static Image cancel_hover { get { return GetImage("cancel_hover"); } }
        public static Image cancel_disabled { get { return GetImage("cancel_disabled"); } }
        public static Image select_default { get { return GetImage("select_default"); } }
        public static Image select_hover { get { return GetImage("select_hover"); } }
        public static Image select_disabled { get { return GetImage("select_disabled"); } }
    }
}
