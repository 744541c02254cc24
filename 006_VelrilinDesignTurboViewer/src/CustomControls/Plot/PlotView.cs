/*
 * Draws scrolling line graphs. Each series is a fixed-length window of values, and AddValue shifts
 * it by one, dropping the oldest value at the left and appending the new one at the right.
 * initValues must run first, because it creates the zero-filled series and sets the window length
 * that drawing and markers use. OnDraw stores the canvas and its size in fields that the drawing
 * helpers read, then paints the background, a mid-height axis, the series and the vertical
 * markers. Markers start at the newest point and move one step left on each redraw until they drop
 * off.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Velrilin.Design.TurboViewer.CustomControls.Plot
{
    public class PlotView : View
    {
        /// <summary>
        /// All helpers share this paint, so colour, style and width carry over from one step to the
        /// next; DrawFunction relies on the stroke style that DrawAxis sets.
        /// </summary>
        private Paint _paint;
        private Canvas _canvas;
        private float width;
        private float height;
        public enum LineType
        {
            Solid,
            Dashed
        }
        public struct VerticalLine
        {
            public int Position;
            public PlotView.LineType Type;
        }
        /// <summary>
        /// Position counts points from the left edge, and DrawVerticalLines lowers it by one on
        /// every draw.
        /// </summary>
        protected LinkedList<VerticalLine> _verticalLines = new LinkedList<VerticalLine>();
        protected List<LinkedList<double>> _Plots = new List<LinkedList<double>>();
        private int _pointsPerPlot = 30;


        public PlotView(Context context)
            :base(context)
        {
            _paint = new Paint();
            _paint.AntiAlias = true;
        }

        protected override void OnDraw(Canvas canvas)
        {
            _canvas = canvas;
            width = _canvas.ClipBounds.Right;
            height = _canvas.ClipBounds.Bottom;
        
            DrawContent();
        }

        private void DrawContent()
        {
            if (_canvas != null)
            {
                _canvas.DrawColor(Color.Black);
                // Everything drawn until Restore goes into an offscreen layer, which is blended
                // back at partial alpha over the opaque black background.
                _canvas.SaveLayerAlpha(0f, 0f, width, height, 0x88, SaveFlags.All);
                DrawAxis();

                _paint.Color = Color.Blue;
                DrawFunction();
                DrawVerticalLines();

                _canvas.Restore();
            }
        }

        private void DrawAxis()
        {
            Android.Graphics.Path path = new Android.Graphics.Path();
            path.MoveTo(0, height * 0.5f);
            path.LineTo(width, height * 0.5f);
            path.Close();

            _paint.Color = Color.White;
            _paint.SetStyle(Paint.Style.Stroke);
            _paint.StrokeWidth = 1;

            _canvas.DrawPath(path, _paint);
        }

        public void initValues(int plotsCount, int pointsPerPlot = 30)
        {
            _pointsPerPlot = pointsPerPlot;
            _Plots.Clear();
            for (int j = 0; j < plotsCount; j++)
            {
                LinkedList<double> plot = new LinkedList<double>();
                for (int i = 0; i < _pointsPerPlot; i++)
                {
                    plot.AddLast(0);
                }
                _Plots.Add(plot);
            }
        }

        public void AddVerticalLine(LineType type = LineType.Solid)
        {
            VerticalLine v = new VerticalLine() { Position =  _pointsPerPlot - 1, Type = type };
            _verticalLines.AddLast(v);
        }

        public void AddValue(double value, int plotIndex)
        {
            // plotIndex must be below the count passed to initValues, and the series length stays
            // the same.
            var temp = _Plots[plotIndex];
            temp.RemoveFirst();
            temp.AddLast(value);
        }

        private void DrawFunction()
        {
            if (_Plots.Count == 0)
                return;
            // This spacing puts the first point at x 0 and the last at the right edge: with width
            // 290 and 30 points, each step is 10. Every series uses the first series' length.
            float stepSize = width / (_Plots[0].Count - 1);

            for (int k = 0; k < _Plots.Count; k++)
            {
                Android.Graphics.Path path = new Android.Graphics.Path();
                double step = 0;
                double devY = toDeviceCS(_Plots[k].First.Value);
                path.MoveTo((float)step, (float)devY);

                foreach (double y in _Plots[k])
                {
                    devY = toDeviceCS(y);
                    path.LineTo((float)step, (float)devY);
                    path.MoveTo((float)step, (float)devY);
                    step += stepSize;
                }
                path.Close();
                // Series from index 2 onward keep the lime green left over from series 1.
                if (k == 0)
                {
                    _paint.Color = Color.LightBlue;
                }
                if(k == 1)
                {
                    _paint.Color = Color.LimeGreen;
                }

                _paint.StrokeWidth = 2;
                _canvas.DrawPath(path, _paint);
            }
        }

        private double toDeviceCS(double y)
        {
            // Zero maps to mid height, and each unit moves a third of the height. With height 300,
            // y 1 gives 50 and y 2 gives -50, which is clamped to 0, so values beyond ±1.5 pin to
            // the edges.
            double delta = height / 3;
            double dev = height * 0.5 - y * delta;
            dev = Math.Min(height, dev);
            dev = Math.Max(0, dev);
            return dev;
        }

        private void DrawVerticalLines()
        {
            if(_verticalLines.Count == 0)
                return;
            
            _paint.Color = Color.Yellow;

            var nextNode = _verticalLines.First;

            Android.Graphics.Path path = new Android.Graphics.Path();
            while(nextNode != null)
            {
                var currentNode = nextNode;
                var line = currentNode.Value;
                int position = line.Position;

                // With width 300 and 30 points, a new marker at position 29 sits at x 290.
                var x = (width * position) / _pointsPerPlot;
                path.MoveTo((float)x, 0);
                if(line.Type == LineType.Dashed)
                    _paint.SetStyle(Paint.Style.Stroke);

                path.LineTo((float)x, height);
                path.Close();

                // The next node is read before any removal, so the walk continues past a deleted
                // marker.
                nextNode = currentNode.Next;
                if (position == 0)
                {
                    _verticalLines.Remove(currentNode);
                }
                else
                {
                    // VerticalLine is a struct, so a copy of the node value is changed and then
                    // stored back into the node.
                    VerticalLine v = currentNode.Value;
                    v.Position = v.Position - 1;
                    currentNode.Value = v;
                }
            }
           
            // All markers share one path and the yellow paint, so a single call draws them.
            _canvas.DrawPath(path, _paint);
        }




    }
}
