// Stand-in for the native CAD core's drawing document: what the core knows of an open drawing. A
// DXF text file (group-code/value line pairs) gives the layer and view names of its TABLES section,
// the layout names of its LAYOUT objects, the header's extents ($EXTMIN, $EXTMAX), units
// ($INSUNITS, numbered as UnitsValue) and measurement system ($MEASUREMENT, as MeasurementValue),
// and the files it refers to: external references (XREF blocks) and raster images (IMAGEDEF objects).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Velrilin.Design.TurboViewer.Framework
{
    internal class CoreLayer
    {
        public string Name;
        public bool Visible;
        public int Red;
        public int Green;
        public int Blue;
    }

    internal class CoreView
    {
        public string Name;
        public double CenterX;
        public double CenterY;
        public double Width;
        public double Height;
    }

    internal class CoreDocument
    {
        public string Path;
        public bool Loaded;
        public bool Vectorized;
        public bool BodyVectorized;
        public bool Drawn;
        public readonly List<CoreLayer> Layers = new List<CoreLayer>();
        public readonly List<CoreView> Views = new List<CoreView>();
        public readonly List<string> Layouts = new List<string>();
        public double[] ExtMin = { 0, 0, 0 };
        public double[] ExtMax = { 1, 1, 0 };
        public int Units;
        public int Measurement;
        public int CurrentLayout;
        public int CurrentView = -1;
        public int StandardView;
        public int RenderMode;
        public float[] ViewMatrix = CoreMatrix.Identity();
        public float[] HomeMatrix = CoreMatrix.Identity();
        public bool SectionShown;
        public int OrthoSection;
        public bool SectionInverted;
        public int SectionFlags;

        /// <summary>
        /// The files the drawing refers to that are not there, by kind: 0 fonts (none: the stand-in
        /// draws no text), 1 external references, 2 raster images.
        /// </summary>
        public readonly List<string>[] Missings = { new List<string>(), new List<string>(), new List<string>() };

        /// <summary>
        /// Every markup scene made for this document, in creation order, and the one attached to each
        /// drawing scene (a layout, or the single model of a drawing without layouts).
        /// </summary>
        public readonly List<CoreMarkupScene> MarkupScenes = new List<CoreMarkupScene>();
        public readonly Dictionary<int, CoreMarkupScene> ActiveScenes = new Dictionary<int, CoreMarkupScene>();
        public readonly Dictionary<int, string> SceneNames = new Dictionary<int, string>();
        public readonly Dictionary<int, string> EntityTextures = new Dictionary<int, string>();

        public int SceneIndex
        {
            get { return Layouts.Count > 0 ? CurrentLayout : 0; }
        }

        /// <summary>
        /// The current drawing scene's name: the current layout's, or "Model" for a drawing without
        /// layouts, unless the managed side renamed it.
        /// </summary>
        public string SceneName
        {
            get
            {
                string name;
                if (SceneNames.TryGetValue(SceneIndex, out name))
                {
                    return name;
                }
                return Layouts.Count > 0 ? Layouts[CurrentLayout] : "Model";
            }
        }

        public int ModelLayoutIndex
        {
            get { return Layouts.FindIndex(l => string.Equals(l, "Model", StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>
        /// Model space is 3D when the drawing's extents have depth; layouts other than the model are
        /// paper.
        /// </summary>
        public bool IsCurrentSpace3D
        {
            get { return (Layouts.Count == 0 || CurrentLayout == ModelLayoutIndex) && ExtMax[2] > ExtMin[2]; }
        }

        /// <summary>
        /// Reads a DXF text file; null when the file is missing or is not group-code/value pairs
        /// starting with a SECTION.
        /// </summary>
        public static CoreDocument Read(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            string[] lines = File.ReadAllLines(path);
            var pairs = new List<KeyValuePair<int, string>>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                {
                    return null;
                }
                pairs.Add(new KeyValuePair<int, string>(code, lines[i + 1].Trim()));
            }
            var first = pairs.FirstOrDefault(p => p.Key != 999);
            if (first.Key != 0 || first.Value != "SECTION")
            {
                return null;
            }

            // Each LAYER or VIEW table entry, BLOCK, LAYOUT or IMAGEDEF object and header variable
            // keeps the last value of each of its group codes; a LAYOUT's last code 1 is its
            // AcDbLayout name, an IMAGEDEF's and an XREF block's (flag 4) code 1 their file's path.
            var header = new Dictionary<string, Dictionary<int, string>>();
            var entries = new List<KeyValuePair<string, Dictionary<int, string>>>();
            Dictionary<int, string> entry = null;
            string section = null;
            string table = null;
            string kind = null;
            foreach (var pair in pairs)
            {
                if (pair.Key == 0)
                {
                    kind = pair.Value;
                    entry = null;
                    if (kind == "ENDSEC")
                    {
                        section = null;
                    }
                    else if (kind == "ENDTAB")
                    {
                        table = null;
                    }
                    else if ((section == "TABLES" && kind == table && (kind == "LAYER" || kind == "VIEW")) || (section == "OBJECTS" && (kind == "LAYOUT" || kind == "IMAGEDEF"))
                        || (section == "BLOCKS" && kind == "BLOCK"))
                    {
                        entry = new Dictionary<int, string>();
                        entries.Add(new KeyValuePair<string, Dictionary<int, string>>(kind, entry));
                    }
                }
                else if (pair.Key == 2 && kind == "SECTION" && section == null)
                {
                    section = pair.Value;
                }
                else if (pair.Key == 2 && kind == "TABLE" && table == null)
                {
                    table = pair.Value;
                }
                else if (pair.Key == 9 && section == "HEADER")
                {
                    entry = new Dictionary<int, string>();
                    header[pair.Value] = entry;
                }
                else if (entry != null)
                {
                    entry[pair.Key] = pair.Value;
                }
            }

            var document = new CoreDocument { Path = path };
            foreach (var item in entries.Where(e => e.Key == "BLOCK" || e.Key == "IMAGEDEF").ToList())
            {
                string file;
                entries.Remove(item);
                if (item.Value.TryGetValue(1, out file) && (item.Key == "IMAGEDEF" || ((int)Number(item.Value, 70, 0) & 4) != 0)
                    && !File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), file)))
                {
                    document.Missings[item.Key == "BLOCK" ? 1 : 2].Add(file);
                }
            }
            foreach (var item in entries)
            {
                string name;
                item.Value.TryGetValue(item.Key == "LAYOUT" ? 1 : 2, out name);
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                if (item.Key == "LAYOUT")
                {
                    document.Layouts.Add(name);
                }
                else if (item.Key == "VIEW")
                {
                    document.Views.Add(new CoreView { Name = name, CenterX = Number(item.Value, 10, 0), CenterY = Number(item.Value, 20, 0), Height = Number(item.Value, 40, 0), Width = Number(item.Value, 41, 0) });
                }
                else
                {
                    document.Layers.Add(NewLayer(name, item.Value));
                }
            }
            var min = Point(header, "$EXTMIN");
            var max = Point(header, "$EXTMAX");
            if (min != null && max != null && min[0] <= max[0] && min[1] <= max[1] && min[2] <= max[2])
            {
                document.ExtMin = min;
                document.ExtMax = max;
            }
            document.Units = (int)Number(header, "$INSUNITS", 70);
            document.Measurement = (int)Number(header, "$MEASUREMENT", 70);
            document.CurrentLayout = Math.Max(0, document.ModelLayoutIndex);
            return document;
        }

        /// <summary>
        /// A layer is off when its colour number is negative. Its colour is the true colour (code 420)
        /// if given, else the DXF colour index (code 62): 1-9 named colours, 10-249 hues in steps
        /// of 15 degrees with five shades and a pale variant each, 250-255 greys.
        /// </summary>
        private static CoreLayer NewLayer(string name, Dictionary<int, string> codes)
        {
            int aci = (int)Number(codes, 62, 7);
            var layer = new CoreLayer { Name = name, Visible = aci >= 0 };
            int rgb;
            string trueColor;
            if (!codes.TryGetValue(420, out trueColor) || !int.TryParse(trueColor, NumberStyles.Integer, CultureInfo.InvariantCulture, out rgb))
            {
                rgb = IndexColor(Math.Abs(aci));
            }
            layer.Red = (rgb >> 16) & 0xFF;
            layer.Green = (rgb >> 8) & 0xFF;
            layer.Blue = rgb & 0xFF;
            return layer;
        }

        private static int IndexColor(int aci)
        {
            int[] named = { 0xFFFFFF, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
            if (aci < 10)
            {
                return named[aci];
            }
            if (aci >= 250)
            {
                return (51 + Math.Min(aci - 250, 5) * 204 / 5) * 0x10101;
            }
            double value = new[] { 1.0, 0.8, 0.6, 0.5, 0.3 }[(aci % 10) / 2];
            return Hsv((aci / 10 - 1) * 15, aci % 2 == 1 ? 0.5 : 1.0, value);
        }

        private static int Hsv(double hue, double saturation, double value)
        {
            Func<double, int> channel = n =>
            {
                double k = (n + hue / 60) % 6;
                return (int)Math.Round(255 * (value - value * saturation * Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1))));
            };
            return (channel(5) << 16) | (channel(3) << 8) | channel(1);
        }

        private static double[] Point(Dictionary<string, Dictionary<int, string>> header, string name)
        {
            Dictionary<int, string> codes;
            if (!header.TryGetValue(name, out codes) || !codes.ContainsKey(10) || !codes.ContainsKey(20))
            {
                return null;
            }
            return new[] { Number(codes, 10, 0), Number(codes, 20, 0), Number(codes, 30, 0) };
        }

        private static double Number(Dictionary<string, Dictionary<int, string>> header, string name, int code)
        {
            Dictionary<int, string> codes;
            return header.TryGetValue(name, out codes) ? Number(codes, code, 0) : 0;
        }

        private static double Number(Dictionary<int, string> codes, int code, double fallback)
        {
            string text;
            double value;
            if (codes.TryGetValue(code, out text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return fallback;
        }
    }
}
