// Stand-in for PascalABC.NET's modules PABCExtensions and __RedirectIOMode, which have nothing to do in Simple robot.
namespace PABCExtensions
{
    public static class PABCExtensions
    {
        public static void __InitModule__()
        {
        }
    }
}

namespace __RedirectIOMode
{
    public static class __RedirectIOMode
    {
        public static void __InitModule__()
        {
        }
    }
}
