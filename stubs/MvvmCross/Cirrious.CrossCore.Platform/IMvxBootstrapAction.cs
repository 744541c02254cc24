// Stand-in for MvvmCross's Cirrious.CrossCore.Platform.IMvxBootstrapAction: a class in the app that setup finds and runs.
namespace Cirrious.CrossCore.Platform
{
    public interface IMvxBootstrapAction
    {
        void Run();
    }
}
