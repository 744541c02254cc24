/*
 * Immutable event payload pairing a palette table index with its red, green and blue bytes.
 */
namespace Velrilin.Design.TurboViewer.CustomControls.ColorPicker
{
    using System;
    using Android.Graphics;

    public class SelectedColorEventArgs : EventArgs
    {
        public readonly int PredefinedIndex;
        public readonly byte ColorR;
        public readonly byte ColorG;
        public readonly byte ColorB;

        /// <summary>
        /// Copies the four values into readonly fields, which cannot change afterwards.
        /// </summary>
        public SelectedColorEventArgs(int predefinedIndex, byte colorR, byte colorG, byte colorB)
        {
            this.PredefinedIndex = predefinedIndex;
            this.ColorR = colorR;
            this.ColorG = colorG;
            this.ColorB = colorB;
        }
    }
}
