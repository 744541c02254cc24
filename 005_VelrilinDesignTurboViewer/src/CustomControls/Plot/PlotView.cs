/*
 * Draws a scrolling line chart. Each plot keeps a fixed-length window of values: AddValue drops
 * the oldest value and appends the newest. OnDraw paints that window over a black background with
 * a centre axis and optional yellow vertical markers. initValues must run first, since it creates
 * the lists that AddValue and drawing use. Markers start near the right edge and step one point
 * left on each draw, not on each added value, until they drop off at the left.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System;
using System.Collections.Generic;

namespace Velrilin.Design.TurboViewer.CustomControls.Plot
{
    public class PlotView : View
    {
        private Paint _paint;
        private Canvas _canvas;
        private float width;
        private float height;

        public enum LineType
        {
            Solid, Dashed
        };

        public struct VerticalLine 
        {
            public int Position;
            public LineType Type;
        }

        protected LinkedList<VerticalLine> _verticalLines = new LinkedList<VerticalLine>();
        protected List<LinkedList<double>> _Plots = new List<LinkedList<double>>();
        private int _pointsPerPlot = 30;

        public PlotView(Context context)
            : base(context)
        {
            _paint = new Paint();
            _paint.AntiAlias = true;
        }

        protected override void OnDraw(Canvas canvas)
        {
            _canvas = canvas;

            // Sizes are read from the clip bounds on every draw, and the helper draw methods take
            // them from these fields.
            width = _canvas.ClipBounds.Right;
            height = _canvas.ClipBounds.Bottom;
            DrawContent();
        }

        private void DrawContent()
        {
            if (_canvas != null)
            {
                _canvas.DrawColor(Color.Black);
                // Everything drawn until Restore goes into a layer composited at alpha 0x88 over
                // the black fill.
                _canvas.SaveLayerAlpha(0.0f, 0.0f, width, height, 0x88, SaveFlags.All);

                DrawAxis();
                _paint.Color = Color.Blue;
                DrawFunction();
                DrawVerticalLines();
                _canvas.Restore();
            }
        }

        private void DrawAxis()
        {
            Path path = new Path();
            path.MoveTo(0, height * 0.5f);
            path.LineTo(width, height * 0.5f);
            path.Close();
            _paint.Color = Color.White;
            _paint.SetStyle(Paint.Style.Stroke);
            _paint.StrokeWidth = 1;
            _canvas.DrawPath(path, _paint);
        }

        /// <summary>
        /// Replaces all plots with plotsCount lists of pointsPerPlot zeros, so the chart starts
        /// flat on the axis.
        /// </summary>
        public void initValues(int plotsCount, int pointsPerPlot = 30)
        {
            _pointsPerPlot = pointsPerPlot;
            _Plots.Clear();
            for (int i = 0; i < plotsCount; i++)
            {
                LinkedList<double> list = new LinkedList<double>();
                for (int j = 0; j < _pointsPerPlot; j++)
                    list.AddLast(0);
                _Plots.Add(list);
            }
        }

        public void AddVerticalLine(LineType type = LineType.Solid)
        {
            VerticalLine line = new VerticalLine() { Position = _pointsPerPlot - 1, Type = type };
            _verticalLines.AddLast(line);
        }

        /// <summary>
        /// Keeps the list length fixed; plotIndex must be below the count given to initValues.
        /// </summary>
        public void AddValue(double value, int plotIndex)
        {
            LinkedList<double> list = _Plots[plotIndex];
            list.RemoveFirst();
            list.AddLast(value);
        }

        private void DrawFunction()
        {
            if (_Plots.Count == 0)
                return;

            // Points are spaced so the last one lands on the right edge: with width 290 and 30
            // points, diff is 10 and x runs from 0 to 290.
            float diff = width / (_Plots[0].Count - 1);
                    
            for (int i = 0; i < _Plots.Count; i++)
            {
                Path path = new Path();
                double x = 0;
                double y = toDeviceCS(_Plots[i].First.Value);
                path.MoveTo((float)x, (float)y);
                foreach (double value in _Plots[i])
                {
                    y = toDeviceCS(value);
                    path.LineTo((float)x, (float)y);
                    // Each LineTo is followed by a MoveTo to the point just reached, which starts
                    // a new subpath there, so the curve is drawn as separate segments.
                    path.MoveTo((float)x, (float)y);
                    x += diff;
                }
                path.Close();
                // Only the first two plots get their own colours; later plots keep whatever colour
                // the paint last had.
                if (i == 0)
                    _paint.Color = Color.LightBlue;
                if (i == 1)
                    _paint.Color = Color.LimeGreen;
                _paint.StrokeWidth = 2;
                _canvas.DrawPath(path, _paint);
            }
        }

        private double toDeviceCS(double y)
        {
            // Maps a value to a clamped screen y, with zero at mid-height and one unit per third
            // of the height. For height 300, 1 maps to 50, -1 maps to 250, and 2 gives -50, which
            // is clamped to 0.
            double scale = height / 3;
            y = height * 0.5 - y * scale;
            y = Math.Min(height, y);
            y = Math.Max(0, y);
            return y;
        }

        private void DrawVerticalLines()
        {
            if (_verticalLines.Count == 0)
                return;

            _paint.Color = Color.Yellow;
            LinkedListNode<VerticalLine> node = _verticalLines.First;
            Path path = new Path();
            while (node != null)
            {
                VerticalLine verticalLine = node.Value;
                int position = verticalLine.Position;
                // Divides by the point count, not by count minus one: with width 300 and 30
                // points, a new marker at position 29 sits at x 290.
                double x = width * position / _pointsPerPlot;
                path.MoveTo((float)x, 0);
                if (verticalLine.Type == LineType.Dashed)
                {
                    _paint.SetStyle(Paint.Style.Stroke);
                }
                path.LineTo((float)x, height);
                path.Close();

                // Next is read before the node may be removed, so the walk can continue after a
                // removal.
                var temp = node.Next;
                if (position == 0)
                {   
                    _verticalLines.Remove(node);
                }
                else
                {
                    VerticalLine tempLine = node.Value;
                    tempLine.Position -= 1;
                    node.Value = tempLine;
                }                
                node = temp;
            }
            _canvas.DrawPath(path, _paint);
        }
    }
}
