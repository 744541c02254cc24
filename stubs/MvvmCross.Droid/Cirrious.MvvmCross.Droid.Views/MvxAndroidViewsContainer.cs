// Stand-in for MvvmCross's Android views container and its navigation serializer: pairs view models with
// activities by name and carries a view model request in the intent that starts its activity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Android.App;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Droid;
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Droid.Views
{
    public class MvxAndroidViewsContainer
    {
        public const string ExtrasKey = "MvxLaunchData";

        private readonly IList<Assembly> _viewAssemblies;

        public MvxAndroidViewsContainer(IList<Assembly> viewAssemblies)
        {
            _viewAssemblies = viewAssemblies;
        }

        /// <summary>
        /// For "XViewModel": the activity named X, XView or XActivity that shows view models.
        /// </summary>
        public Type GetViewType(Type viewModelType)
        {
            string name = StripEnding(viewModelType.Name, "ViewModel");
            var names = new[] { name, name + "View", name + "Activity" };
            // Views are paired with view models only by these names here, whereas MvvmCross also
            // pairs a view with the view model type of its generic argument or its ViewModel
            // property before falling back on names.
            Type viewType = _viewAssemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => !t.IsAbstract && typeof(Activity).IsAssignableFrom(t) && typeof(IMvxAndroidView).IsAssignableFrom(t) && names.Contains(t.Name));
            if (viewType == null)
            {
                throw new KeyNotFoundException("Could not find a view for " + viewModelType.FullName);
            }
            return viewType;
        }

        public Intent GetIntentFor(MvxViewModelRequest request)
        {
            var intent = new Intent(Mvx.Resolve<IMvxAndroidGlobals>().ApplicationContext, GetViewType(request.ViewModelType));
            var data = new LaunchData
            {
                Assembly = request.ViewModelType.Assembly.GetName().Name,
                Type = request.ViewModelType.FullName,
                ParameterValues = request.ParameterValues,
                PresentationValues = request.PresentationValues
            };
            intent.PutExtra(ExtrasKey, JsonSerializer.Serialize(data));
            return intent;
        }

        /// <summary>
        /// Builds the view model for the request the activity's intent carries; an activity started by an intent
        /// without one gets the view model named after it ("X", "XView" or "XActivity" shows "XViewModel").
        /// </summary>
        public IMvxViewModel LoadViewModel(Activity activity)
        {
            string text = activity.Intent == null ? null : activity.Intent.GetStringExtra(ExtrasKey);
            MvxViewModelRequest request;
            if (text != null)
            {
                var data = JsonSerializer.Deserialize<LaunchData>(text);
                Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == data.Assembly);
                request = new MvxViewModelRequest(assembly.GetType(data.Type, true), data.ParameterValues, data.PresentationValues);
            }
            else
            {
                request = new MvxViewModelRequest(GetViewModelType(activity.GetType()), null, null);
            }
            return Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
        }

        private static Type GetViewModelType(Type viewType)
        {
            string name = StripEnding(StripEnding(viewType.Name, "View"), "Activity") + "ViewModel";
            Type viewModelType = Mvx.Resolve<IMvxApplication>().GetType().Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(IMvxViewModel).IsAssignableFrom(t));
            if (viewModelType == null)
            {
                throw new KeyNotFoundException("Could not find a view model for " + viewType.FullName);
            }
            return viewModelType;
        }

        private static string StripEnding(string name, string ending)
        {
            return name.EndsWith(ending, StringComparison.Ordinal) && name.Length > ending.Length ? name.Substring(0, name.Length - ending.Length) : name;
        }

        private sealed class LaunchData
        {
            public string Assembly { get; set; }

            public string Type { get; set; }

            public IDictionary<string, string> ParameterValues { get; set; }

            public IDictionary<string, string> PresentationValues { get; set; }
        }
    }
}
