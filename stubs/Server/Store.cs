// The store's part of the web-server stand-in: categories, products, theme packs, books and hot words
// from the data file, search, collections, history and coin purchases.
namespace Server
{
    public partial class AppServer
    {
        void AddStoreRoutes()
        {
        }
    }
}
