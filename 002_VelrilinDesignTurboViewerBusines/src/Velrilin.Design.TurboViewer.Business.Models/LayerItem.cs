using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.Framework;

namespace Velrilin.Design.TurboViewer.Business.Models
{
    /// <summary>
    /// A row of the layer list. Once LayerInfo is set, Visible switches that drawing layer.
    /// </summary>
    public class LayerItem : MvxNotifyPropertyChanged
    {
        private bool _visible;

        public string Text { get; set; }

        public LayerInfo LayerInfo { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                {
                    return;
                }

                _visible = value;
                if (LayerInfo != null)
                {
                    LayerInfo.Visible = value;
                }

                RaisePropertyChanged(() => Visible);
            }
        }
    }
}
