// Stand-in for SuperScrollView's demo enum LoadingTipStatus (plugin stand-in): the pull-to-refresh
// tip states that the list views step through.
namespace SuperScrollView
{
    public enum LoadingTipStatus
    {
        None,
        WaitRelease,
        WaitLoad,
        Loaded
    }
}
