/*
 * Declares an activity request code enum and a contract that registers a fragment host against a
 * view-model type.
 */
using System;

namespace Velrilin.Design.TurboViewer
{
    public enum ActivityRequestType
    {
        PickContacts = 666
    }

    public interface ICustomPresenter
    {
        void Register(Type viewModelType, IFragmentHost host);
    }
}
