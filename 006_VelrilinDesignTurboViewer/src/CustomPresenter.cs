/*
 * Presenter that lets registered hosts handle navigation to particular view-model types. Show asks
 * the host mapped to the request's type first, and falls back to the default Android presentation
 * when no host is registered or the host returns false.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Velrilin.Design.TurboViewer.CustomControls;

namespace Velrilin.Design.TurboViewer
{
	public class CustomPresenter: MvxAndroidViewPresenter, ICustomPresenter
	{
		private readonly Dictionary<Type, IFragmentHost> _dictionary = new Dictionary<Type, IFragmentHost>();

		public override void Show(MvxViewModelRequest request)
		{
			IFragmentHost view;
			if (_dictionary.TryGetValue(request.ViewModelType, out view))
			{
				if (view.Show(request))
					return;
			}
			base.Show(request);
		}

		public void Register(Type viewModelType, IFragmentHost host)
		{
			_dictionary[viewModelType] = host;
		}
	}
}
