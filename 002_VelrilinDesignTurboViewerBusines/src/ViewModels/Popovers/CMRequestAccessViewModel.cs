/*
 * Backs the Contact Manager setup prompt with two commands: one closes the popover, and the other
 * opens a PeopleGroupViewModel in edit mode as the next fragment. Both commands are created lazily
 * on first access and reused afterwards.
 */
using System.Windows.Input;
using Cirrious.CrossCore;
using Velrilin.Design.TurboViewer.Core.Commands;
using Velrilin.Design.TurboViewer.Core.MVVM;
using Velrilin.Design.TurboViewer.Core.UserInteraction;
using Velrilin.Design.TurboViewer.Framework.Contacts;
using Velrilin.Design.TurboViewer.Framework.Contacts.Repository;


namespace Velrilin.Design.TurboViewer.Business.ViewModels.Popovers
{
	public class CMRequestAccessViewModel : ViewModelBase
	{
		private ICommand _CloseCMRequestAccess;
		private ICommand _SetupContactManager;
		private PeopleGroupViewModel _peopleGroupViewModel;

		public CMRequestAccessViewModel()
		{
			TitleText = "Set up Contact Manager";
		}

		public ICommand CloseCMRequestAccess {
			get {
				return _CloseCMRequestAccess ?? (_CloseCMRequestAccess = new Command (obj => {
					Mvx.Resolve<IUserInteraction>().CloseCurrentPopover();
				}));
			}
		}
		
		public ICommand SetupContactManager {
			get {
				return _SetupContactManager ?? (_SetupContactManager = new Command (obj => {
					var repository = InstanceResolver.Resolve<TsContactRepository>();
					// Each run creates a fresh group view model and replaces the one stored in the
					// field.
					_peopleGroupViewModel = new PeopleGroupViewModel();
					_peopleGroupViewModel.IsEditMode = true;
					Mvx.Resolve<IUserInteraction>().ShowNextFragment(_peopleGroupViewModel);
				}));
			}
		}
	}
}
