// Stand-in for MvvmCross's IMvxViewModel, MvxViewModel and MvxNullViewModel.
namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void Start();
    }

    /// <summary>
    /// The loader builds a view model, calls its public Init methods with the navigation parameters, then Start.
    /// </summary>
    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void Start()
        {
        }
    }

    public class MvxNullViewModel : MvxViewModel
    {
    }
}
