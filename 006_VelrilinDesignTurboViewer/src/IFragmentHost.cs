/*
 * Contract for an object asked to display a view-model request; the bool it returns reports the
 * outcome to the caller.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;

namespace Velrilin.Design.TurboViewer
{
    public interface IFragmentHost
    {
        bool Show(MvxViewModelRequest request);
    }
}
