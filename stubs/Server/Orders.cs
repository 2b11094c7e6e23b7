// The orders' part of the web-server stand-in: coin and membership orders, which stay unpaid unless a
// test marks one paid, the user centre's lists, quiz, knowledge questions and notifications.
namespace Server
{
    public partial class AppServer
    {
        void AddOrderRoutes()
        {
        }
    }
}
