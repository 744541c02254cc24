/*
 * A bindable picture entry whose index and kind are fixed at construction. Image builds the
 * drawable name from them on every read, and Selected notifies only when its value actually
 * changes.
 */
using System.Globalization;
using Cirrious.MvvmCross.ViewModels;

namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A picture in a list of arrowheads, line styles or fill patterns: Index is the style's number,
    /// and Image the drawable that shows it.
    /// </summary>
    public class ListImageItem : MvxNotifyPropertyChanged
    {
        private readonly int _index;
        private readonly ImageItemTypes _type;
        private bool _selected;

        public ListImageItem(int index, ImageItemTypes type)
        {
            _index = index;
            _type = type;
        }

        public int Index
        {
            get { return _index; }
        }

        public string Image
        {
            get
            {
                string format;
                // For example, index 3 with RightArrowImageItems gives
                // res:@drawable/arrow_3_right. FillPatternImageItems and any other value fall to
                // the fill_ name.
                switch (_type)
                {
                    case ImageItemTypes.LeftArrowImageItems:
                        format = "res:@drawable/arrow_{0}";
                        break;
                    case ImageItemTypes.RightArrowImageItems:
                        format = "res:@drawable/arrow_{0}_right";
                        break;
                    case ImageItemTypes.LineStyleImageItems:
                        format = "res:@drawable/line_{0}";
                        break;
                    default:
                        format = "res:@drawable/fill_{0}";
                        break;
                }

                // The index is formatted with the invariant culture, so the resource name is the
                // same under every device culture.
                return string.Format(CultureInfo.InvariantCulture, format, _index);
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value)
                {
                    return;
                }

                _selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }
    }
}
