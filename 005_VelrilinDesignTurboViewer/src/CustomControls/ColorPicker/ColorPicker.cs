/*
 * Draws a tap-to-pick color picker from a fixed table of RGB rows indexed 0 to 255. The table is
 * laid out in three parts: an upper strip with two rows of small squares, a right-hand section
 * with two larger squares, and a 10 by 24 palette grid below. The constructor sizes every part
 * from one width, and OnSizeChanged records the canvas width that the strip and right section are
 * placed against. Draw paints the strip, the right section and the grid in that order.
 * OnTouchEvent maps a touch point back to a table index through the same geometry and stores it in
 * SelectedColorPredefinedIndex, which redraws with a highlight frame. It then hands an ObjectColor
 * to CurrentColorCommand.
 */
namespace Velrilin.Design.TurboViewer.CustomControls.ColorPicker
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Windows.Input;

    using Android.Content;
    using Android.Graphics;
    using Android.Util;
    using Android.Views;
    
    using Velrilin.Design.TurboViewer.Business.Models;

    #endregion

    public sealed class ColorPicker : View
    {
        /// <summary>
        /// Spacing in pixels between upper-strip squares, also used as the inset of the two squares
        /// in the right section.
        /// </summary>
        private const int _upperColorGapWidth = 2;

        /// <summary>
        /// Table indexes for the first upper row, drawn left to right; DetectMainColorsClick maps a
        /// column 0 to 6 straight into this array.
        /// </summary>
        private readonly int[] _grayscaleIndexes = new[] { 0, 250, 251, 252, 253, 254, 255 };

        /// <summary>
        /// Table indexes 1 through 9 for the second upper row; hit testing reads them with
        /// ElementAt, so column 0 gives 1 and column 8 gives 9.
        /// </summary>
        private readonly System.Collections.Generic.IEnumerable<int> _basecolorIndexes = Enumerable.Range(1, 9);

        #region Constructors and Destructors

        /// <summary>
        /// Takes one width: the configured picker width on tablets or in landscape, otherwise the
        /// full screen width. Field initializers have already run, so _selectedColorRectSize is
        /// still 25 when the first division uses it. For a width of 1080 this gives palette item
        /// 1080/25 = 43, upper square floor(43*1.2) = 51, palette top 51*2+8 = 110, selected square
        /// floor(51*1.4) = 71, right section floor(71*1.7) = 120 and palette left (1080-43*24)/2-1
        /// = 23.
        /// </summary>
        public ColorPicker(Context context, IAttributeSet attribute)
            : base(context, attribute)
        {
            int displayWidth;
            if (Resources.GetBoolean(Resource.Boolean.is_tablet)
                || Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                displayWidth = (int)Resources.GetDimension(Resource.Dimension.colorPickerWidth);
            }
            else
            {
                displayWidth = Resources.DisplayMetrics.WidthPixels;
            }

            _paletterItemSize = (int)Math.Floor((double)(displayWidth / _selectedColorRectSize));
            
            _upperColorRectSize = (int)Math.Floor(_paletterItemSize * 1.2);

            // The grid starts two upper-square heights plus 8 pixels down, leaving room for the
            // two upper rows.
            _paletteStartYCoord = _upperColorRectSize * 2 + 8;

            _selectedColorRectSize = (int)Math.Floor(_upperColorRectSize * 1.4);
            _selectedColorSectionHorSize = (int)Math.Floor(_selectedColorRectSize * 1.7);

            // Centers the 24 grid columns in the width; the subtraction and division are done on
            // ints before the double cast.
            _paletteStartXCoord = (int)Math.Ceiling((double)((displayWidth - (_paletterItemSize * 24)) / 2)) - 1;
        }

        /// <summary>
        /// Computes no sizes, so the fields keep their initializer values (upper square 15, palette
        /// item 13, palette top 40, selected square 25, right section 40) and the grid's left edge
        /// stays 0.
        /// </summary>
        public ColorPicker(Context context, IAttributeSet attribute, int style)
            : base(context, attribute, style)
        {
        }

        #endregion

        /// <summary>
        /// Column 0 of each row is red, 1 green, 2 blue. The upper strip uses rows 0 to 9 and 250
        /// to 255, and the grid uses rows 10 to 249.
        /// </summary>
        private readonly byte[,] _picklistColors = new byte[,] { { 0, 0, 0 }, {255,0,0 }, {255,255,0 }, {0,255,0 }, {0,255,255 }, {0,0,255 }, {255,0,255 }, {255,255,255 }, {65,65,65 }, {128,128,128 }, {255,0,0 }, {255,170,170 }, {189,0,0 }, {189,126,126 }, {129,0,0 }, {129,86,86 }, {104,0,0 }, {104,69,69 }, {79,0,0 }, {79,53,53 }, {255,63,0 }, {255,191,170 }, {189,46,0 }, {189,141,126 }, {129,31,0 }, {129,96,86 }, {104,25,0 }, {104,78,69 }, {79,19,0 }, {79,59,53 }, {255,127,0 }, {255,212,170 }, {189,94,0 }, {189,157,126 }, {129,64,0 }, {129,107,86 }, {104,52,0 }, {104,86,69 }, {79,39,0 }, {79,66,53 }, {255,191,0 }, {255,234,170 }, {189,141,0 }, {189,173,126 }, {129,96,0 }, {129,118,86 }, {104,78,0 }, {104,95,69 }, {79,59,0 }, {79,73,53 }, {255,255,0 }, {255,255,170 }, {189,189,0 }, {189,189,126 }, {129,129,0 }, {129,129,86 }, {104,104,0 }, {104,104,69 }, {79,79,0 }, {79,79,53 }, {191,255,0 }, {234,255,170 }, {141,189,0 }, {173,189,126 }, {96,129,0 }, {118,129,86 }, {78,104,0 }, {95,104,69 }, {59,79,0 }, {73,79,53 }, {127,255,0 }, {212,255,170 }, {94,189,0 }, {157,189,126 }, {64,129,0 }, {107,129,86 }, {52,104,0 }, {86,104,69 }, {39,79,0 }, {66,79,53 }, {63,255,0 }, {191,255,170 }, {46,189,0 }, {141,189,126 }, {31,129,0 }, {96,129,86 }, {25,104,0 }, {78,104,69 }, {19,79,0 }, {59,79,53 }, {0,255,0 }, {170,255,170 }, {0,189,0 }, {126,189,126 }, {0,129,0 }, {86,129,86 }, {0,104,0 }, {69,104,69 }, {0,79,0 }, {53,79,53 }, {0,255,63 }, {170,255,191 }, {0,189,46 }, {126,189,141 }, {0,129,31 }, {86,129,96 }, {0,104,25 }, {69,104,78 }, {0,79,19 }, {53,79,59 }, {0,255,127 }, {170,255,212 }, {0,189,94 }, {126,189,157 }, {0,129,64 }, {86,129,107 }, {0,104,52 }, {69,104,86 }, {0,79,39 }, {53,79,66 }, {0,255,191 }, {170,255,234 }, {0,189,141 }, {126,189,173 }, {0,129,96 }, {86,129,118 }, {0,104,78 }, {69,104,95 }, {0,79,59 }, {53,79,73 }, {0,255,255 }, {170,255,255 }, {0,189,189 }, {126,189,189 }, {0,129,129 }, {86,129,129 }, {0,104,104 }, {69,104,104 }, {0,79,79 }, {53,79,79 }, {0,191,255 }, {170,234,255 }, {0,141,189 }, {126,173,189 }, {0,96,129 }, {86,118,129 }, {0,78,104 }, {69,95,104 }, {0,59,79 }, {53,73,79 }, {0,127,255 }, {170,212,255 }, {0,94,189 }, {126,157,189 }, {0,64,129 }, {86,107,129 }, {0,52,104 }, {69,86,104 }, {0,39,79 }, {53,66,79 }, {0,63,255 }, {170,191,255 }, {0,46,189 }, {126,141,189 }, {0,31,129 }, {86,96,129 }, {0,25,104 }, {69,78,104 }, {0,19,79 }, {53,59,79 }, {0,0,255 }, {170,170,255 }, {0,0,189 }, {126,126,189 }, {0,0,129 }, {86,86,129 }, {0,0,104 }, {69,69,104 }, {0,0,79 }, {53,53,79 }, {63,0,255 }, {191,170,255 }, {46,0,189 }, {141,126,189 }, {31,0,129 }, {96,86,129 }, {25,0,104 }, {78,69,104 }, {19,0,79 }, {59,53,79 }, {127,0,255 }, {212,170,255 }, {94,0,189 }, {157,126,189 }, {64,0,129 }, {107,86,129 }, {52,0,104 }, {86,69,104 }, {39,0,79 }, {66,53,79 }, {191,0,255 }, {234,170,255 }, {141,0,189 }, {173,126,189 }, {96,0,129 }, {118,86,129 }, {78,0,104 }, {95,69,104 }, {59,0,79 }, {73,53,79 }, {255,0,255 }, {255,170,255 }, {189,0,189 }, {189,126,189 }, {129,0,129 }, {129,86,129 }, {104,0,104 }, {104,69,104 }, {79,0,79 }, {79,53,79 }, {255,0,191 }, {255,170,234 }, {189,0,141 }, {189,126,173 }, {129,0,96 }, {129,86,118 }, {104,0,78 }, {104,69,95 }, {79,0,59 }, {79,53,73 }, {255,0,127 }, {255,170,212 }, {189,0,94 }, {189,126,157 }, {129,0,64 }, {129,86,107 }, {104,0,52 }, {104,69,86 }, {79,0,39 }, {79,53,66 }, {255,0,63 }, {255,170,191 }, {189,0,46 }, {189,126,141 }, {129,0,31 }, {129,86,96 }, {104,0,25 }, {104,69,78 }, {79,0,19 }, {79,53,59 }, {51,51,51 }, {80,80,80 }, {105,105,105 }, {130,130,130 }, {190,190,190 }, {255,255,255 } };

        private readonly int _upperColorRectSize = 15;

        /// <summary>
        /// Width from the latest OnSizeChanged; it stays 0 until the view is laid out, and
        /// placement and hit testing of the upper strip and right section depend on it.
        /// </summary>
        private int _canvasWidth;

        private readonly int _paletterItemSize = 13;

        /// <summary>
        /// Left edge of the grid, computed only by the two-argument constructor.
        /// </summary>
        private readonly int _paletteStartXCoord;

        private readonly int _paletteStartYCoord = 40;

        private readonly int _selectedColorRectSize = 25;

        private readonly int _selectedColorSectionHorSize = 40;


        /// <summary>
        /// Table index shown in the upper square of the right section, and in the lower one while
        /// nothing is selected. It indexes the table directly, so it must be 0 to 255.
        /// </summary>
        public int InitialColorIndex { get; set; }

        /// <summary>
        /// Receives an ObjectColor whenever a touch lands on a square; it may be left null.
        /// </summary>
        public ICommand CurrentColorCommand { get; set; }

        /// <summary>
        /// Forwards to SelectedColorPredefinedIndex, whose setter does the redraw.
        /// </summary>
        public int SelectedColorIndex
        {
            get
            {
                return this.SelectedColorPredefinedIndex;
            }

            set
            {
                if (value == this.SelectedColorPredefinedIndex)
                {
                    return;
                }

                this.SelectedColorPredefinedIndex = value;
            }
        }

        /// <summary>
        /// -1 means no selection: no highlight frame is drawn, and the lower right square falls
        /// back to InitialColorIndex.
        /// </summary>
        private int _selectedColorPredefinedIndex = -1;

        public int SelectedColorPredefinedIndex
        {
            get
            {
                return this._selectedColorPredefinedIndex;
            }

            // Invalidates only on a change, so assigning the current index causes no redraw.
            set
            {
                if (value == this._selectedColorPredefinedIndex)
                {
                    return;
                }

                this._selectedColorPredefinedIndex = value;
                this.Invalidate();
            }
        }

        #region Public Methods and Operators

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);
            this.DrawColors(canvas);
        }

        /// <summary>
        /// Touches below _paletteStartYCoord go to the grid. Touches above it go to the upper
        /// strip, but only left of the right section; touches on the right section give -1. The
        /// action type is not checked, so any down, move or up event over a square updates the
        /// selection and runs the command. For example, with default sizes a touch at y = 60 is
        /// past 40 and goes to DetectPaletteClick.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            int eventX = (int)e.GetX();
            int eventY = (int)e.GetY();

            int predefinedIndex = -1;

            if (eventY > _paletteStartYCoord)
            {
                predefinedIndex = this.DetectPaletteClick(eventX, eventY);
            }
            else if (eventX < _canvasWidth - _selectedColorSectionHorSize)
            {
                predefinedIndex = this.DetectMainColorsClick(eventX, eventY);
            }

            // A touch that hits no square leaves the selection as it was.
            if (predefinedIndex < 0)
            {
                return base.OnTouchEvent(e);
            }

            this.SelectedColorPredefinedIndex = predefinedIndex;

            // Built from the table row of the picked index, with that index copied into
            // InitialColorIndex of the result.
            var objectColor = new ObjectColor
                                  {
                                      R = _picklistColors[predefinedIndex, 0],
                                      G = _picklistColors[predefinedIndex, 1],
                                      B = _picklistColors[predefinedIndex, 2],
                                      InitialColorIndex = predefinedIndex
                                  };

            if (this.CurrentColorCommand != null)
            {
                this.CurrentColorCommand.Execute(objectColor);
            }

            this.Invalidate();

            return base.OnTouchEvent(e);
        }

        #endregion

        #region Methods

        protected override void OnSizeChanged(int w, int h, int oldWidth, int oldHeight)
        {
            base.OnSizeChanged(w, h, oldWidth, oldHeight);

            _canvasWidth = w;
        }

        /// <summary>
        /// Fills one opaque square with the table row for predefinedIndex, creating a fresh Paint
        /// for each square.
        /// </summary>
        private void DrawRectWithPredefinedColor(
            int predefinedIndex,
            Canvas canvas,
            int x,
            int y,
            int itemWidth,
            int itemHeight)
        {
            var r = _picklistColors[predefinedIndex, 0];
            var g = _picklistColors[predefinedIndex, 1];
            var b = _picklistColors[predefinedIndex, 2];

            var paint = new Paint();
            paint.SetStyle(Paint.Style.Fill);
            paint.SetARGB(255, r, g, b);
            canvas.DrawRect(new Rect(x, y, x + itemWidth, y + itemHeight), paint);
        }

        /// <summary>
        /// Returns the table index under (x, y) in the upper strip, or -1. The point must lie at
        /// least vertOffset inside the strip's top and bottom, and between horOffset and the right
        /// section minus horOffset. Rows split at vertOffset + square + gap - 1. Row 0 is measured
        /// from horOffset + 2*gap + square, and row 1 from horOffset + gap, both in steps of square
        /// + 1. With square 15 and horOffset 100, x = 150 gives (50-19)/16 = 1 in row 0, which is
        /// index 250, and (50-2)/16 = 3 in row 1, which is index 4.
        /// </summary>
        private int DetectMainColorsClick(int x, int y)
        {
            int horOffset = GetMainColorsHorOffset();
            int vertOffset = GetMainColorsVertOffset();

            if (y < vertOffset || y > _paletteStartYCoord - vertOffset)
            {
                return -1;
            }

            if (x < horOffset || x > _canvasWidth - _selectedColorRectSize - horOffset)
            {
                return -1;
            }

            var itemId = -1;
            var yPos = vertOffset + _upperColorRectSize + _upperColorGapWidth - 1;
            var rowNum = (y < yPos) ? 0 : 1;
            var itemWidth = _upperColorRectSize + 1;

            int predefinedIndex = -1;
            if (rowNum == 0)
            {
                itemId = (x - horOffset - (_upperColorGapWidth + _upperColorRectSize + _upperColorGapWidth)) / itemWidth;

                // Rejects touches left of the first column and past the seventh column.
                if (itemId > 6 || x - horOffset < _upperColorGapWidth + _upperColorRectSize + _upperColorGapWidth)
                {
                    return -1;
                }

                predefinedIndex = _grayscaleIndexes[itemId];
            }
            else
            {
                itemId = (x - _upperColorGapWidth - horOffset) / itemWidth;

                // This row has nine columns.
                if (itemId > 8)
                {
                    return -1;
                }

                predefinedIndex = _basecolorIndexes.ElementAt(itemId);
            }

            return predefinedIndex;
        }

        /// <summary>
        /// Maps grid row 0 to 9 and column 0 to 23 to a table index, or -1 outside that range.
        /// Column c owns indexes 10*(c+1) to 10*(c+1)+9. Rows 0 to 4 take the even offsets 8, 6, 4,
        /// 2, 0, and rows 5 to 9 take the odd offsets 1, 3, 5, 7, 9. For example, row 0, column 0
        /// gives 18; row 7, column 2 gives 1+4+30 = 35; row 9, column 23 gives 249.
        /// </summary>
        private int GetPredefinedColorByIndexesInDisplayedPalette(int rowId, int colId)
        {
            var predefinedIndex = -1;

            if (rowId >= 10 || rowId < 0 || colId < 0 || colId >= 24)
            {
                return predefinedIndex;
            }

            if (rowId < 5)
            {
                predefinedIndex = 8 - rowId * 2 + 10 * (colId + 1);
            }
            else
            {
                predefinedIndex = 1 + (rowId - 5) * 2 + 10 * (colId + 1);
            }

            return predefinedIndex;
        }

        /// <summary>
        /// Grid squares are _paletterItemSize wide with no gaps, so integer division gives the row
        /// and column, and anything past the grid is rejected by
        /// GetPredefinedColorByIndexesInDisplayedPalette. With item 13 and the grid at (23, 110), a
        /// touch at (60, 140) gives row 30/13 = 2 and column 37/13 = 2.
        /// </summary>
        private int DetectPaletteClick(int x, int y)
        {
            int rowId = (y - _paletteStartYCoord) / _paletterItemSize;
            // Columns are measured from _paletteStartXCoord, where drawing starts.
            int colId = x < _paletteStartXCoord ? -1 : (x - _paletteStartXCoord) / _paletterItemSize;

            var predefinedIndex = GetPredefinedColorByIndexesInDisplayedPalette(rowId, colId);

            return predefinedIndex;
        }

        /// <summary>
        /// Each part draws its own highlight frame after its squares.
        /// </summary>
        private void DrawColors(Canvas canvas)
        {
            this.DrawMainColors(canvas);
            this.DrawSelectedColors(canvas);
            this.DrawColorPalette(canvas);
        }

        /// <summary>
        /// The right section spans _selectedColorSectionHorSize at the right edge; its top-left
        /// square, inset by the gap, shows InitialColorIndex.
        /// </summary>
        private void DrawSelectedColors(Canvas canvas)
        {
            var x = _canvasWidth - _selectedColorSectionHorSize;

            var rect = new Rect(x + _upperColorGapWidth, _upperColorGapWidth, x + _upperColorGapWidth + _selectedColorRectSize, _upperColorGapWidth + _selectedColorRectSize);

            var paint = new Paint();
            paint.SetStyle(Paint.Style.Fill);

            paint.SetARGB(
                255,
                _picklistColors[this.InitialColorIndex, 0],
                _picklistColors[this.InitialColorIndex, 1],
                _picklistColors[this.InitialColorIndex, 2]);

            paint.SetStyle(Paint.Style.Fill);

            canvas.DrawRect(rect, paint);

            this.DrawSelectedColorRect(canvas, this.SelectedColorPredefinedIndex);
        }

        /// <summary>
        /// Bottom-right square, inset by the gap from the right edge and from the grid top, shows
        /// the given index, or InitialColorIndex when it is -1.
        /// </summary>
        private void DrawSelectedColorRect(Canvas canvas, int indexInPredefined)
        {
            var x = _canvasWidth - _upperColorGapWidth - _selectedColorRectSize;
            var y = _paletteStartYCoord - _upperColorGapWidth - _selectedColorRectSize;

            var rect = new Rect(x, y, _canvasWidth - _upperColorGapWidth, _paletteStartYCoord - _upperColorGapWidth);

            var pp = new Paint();
            pp.SetStyle(Paint.Style.Fill);
            int predefinedColorId = indexInPredefined >= 0 ? indexInPredefined : this.InitialColorIndex;

            pp.SetARGB(
                255,
                _picklistColors[predefinedColorId, 0],
                _picklistColors[predefinedColorId, 1],
                _picklistColors[predefinedColorId, 2]);

            canvas.DrawRect(rect, pp);
        }

        /// <summary>
        /// Row 0 starts one step (gap + square) right of horOffset and holds the seven
        /// _grayscaleIndexes entries; row 1 starts at horOffset, one step lower, and holds nine.
        /// The position of the selected index, if it is in either row, is remembered and framed
        /// only after both rows are painted, so no later square covers the frame.
        /// </summary>
        private void DrawMainColors(Canvas canvas)
        {
            int horOffset = this.GetMainColorsHorOffset();
            int vertOffset = this.GetMainColorsVertOffset();

            var x = horOffset;
            var y = vertOffset;

            int xSelectedFrame = -1, ySelectedFrame = -1;

            x += _upperColorGapWidth + _upperColorRectSize;

            foreach (var predefinedIndex in _grayscaleIndexes)
            {
                this.DrawRectWithPredefinedColor(predefinedIndex, canvas, x, y, _upperColorRectSize, _upperColorRectSize);

                if (predefinedIndex == this.SelectedColorPredefinedIndex)
                {
                    xSelectedFrame = x;
                    ySelectedFrame = y;
                }

                x += _upperColorGapWidth + _upperColorRectSize;
            }

            x = horOffset;
            y += _upperColorGapWidth + _upperColorRectSize;
            foreach (var predefinedIndex in _basecolorIndexes)
            {
                this.DrawRectWithPredefinedColor(predefinedIndex, canvas, x, y, _upperColorRectSize, _upperColorRectSize);

                if (predefinedIndex == this.SelectedColorPredefinedIndex)
                {
                    xSelectedFrame = x;
                    ySelectedFrame = y;
                }

                x += _upperColorGapWidth + _upperColorRectSize;
            }

            this.DrawFrameWithPredefinedColor(canvas, xSelectedFrame, ySelectedFrame, _upperColorRectSize, _upperColorRectSize);
        }

        /// <summary>
        /// Paints 10 rows of 24 squares from (_paletteStartXCoord, _paletteStartYCoord). The frame
        /// comes last because its outer lines reach 2 pixels into neighbouring squares.
        /// </summary>
        private void DrawColorPalette(Canvas canvas)
        {
            var y = _paletteStartYCoord;
            int xSelectedFrame = -1, ySelectedFrame = -1;
            for (var i = 0; i < 10; i++)
            {
                var x = _paletteStartXCoord;
                for (var j = 0; j < 24; j++)
                {
                    var predefinedIndex = this.GetPredefinedColorByIndexesInDisplayedPalette(i, j);

                    if (predefinedIndex == this.SelectedColorPredefinedIndex)
                    {
                        xSelectedFrame = x;
                        ySelectedFrame = y;
                    }

                    this.DrawRectWithPredefinedColor(predefinedIndex, canvas, x, y, _paletterItemSize, _paletterItemSize);
                    x += _paletterItemSize;
                }

                y += _paletterItemSize;
            }

            this.DrawFrameWithPredefinedColor(canvas, xSelectedFrame, ySelectedFrame, _paletterItemSize, _paletterItemSize);
        }

        /// <summary>
        /// An x below 0 is the not-found marker from the drawing loops, so nothing is framed.
        /// Otherwise it draws a black outline on the square's edge and white outlines 1 and 2
        /// pixels outside it.
        /// </summary>
        private void DrawFrameWithPredefinedColor(
            Canvas canvas,
            int x,
            int y,
            int itemWidth,
            int itemHeight)
        {
            if (x < 0)
            {
                return;
            }

            var paint = new Paint();
            var rect = new Rect(x, y, x + itemWidth, y + itemHeight);

            paint.SetARGB(255, 0, 0, 0);
            paint.SetStyle(Paint.Style.Stroke);
            canvas.DrawRect(rect, paint);

            paint.SetARGB(255, 255, 255, 255);
            canvas.DrawRect(new Rect(x - 1, y - 1, x + itemWidth + 1, y + itemHeight + 1), paint);
            canvas.DrawRect(new Rect(x - 2, y - 2, x + itemWidth + 2, y + itemHeight + 2), paint);
        }

        /// <summary>
        /// Centers the two upper rows in the space above the grid; note that gap is multiplied by
        /// square size here. With default sizes: (40 - 2*15 - 2)/2 = 4.
        /// </summary>
        private int GetMainColorsVertOffset()
        {
            return (_paletteStartYCoord - (_upperColorGapWidth * _upperColorRectSize) - _upperColorGapWidth) / 2;
        }

        /// <summary>
        /// Centers nine squares and eight gaps in the width left of the right section. For width
        /// 1080, section 120 and square 51: (1080-120-459-16)/2 = 242.
        /// </summary>
        private int GetMainColorsHorOffset()
        {
            return (_canvasWidth - _selectedColorSectionHorSize - (9 * _upperColorRectSize) - (8 * _upperColorGapWidth)) / 2;
        }
        #endregion
    }
}
