// The AR layer's part of the web-server stand-in: the resource of a recognised image target (GET
// app/product/imageRecognition?fileName=: the product whose "image" in store.json names it, as the
// ImageTargetBean records the app reads) and of a book page's code (POST app/book/resource with the
// code's bookId and productId: that product, a resource of a book, as a product record; the app
// itself matches the code's bookId against the book the device opened). An unknown one is refused.
using System.Linq;

namespace Server
{
    public partial class AppServer
    {
        void AddRecognitionRoutes()
        {
            Route("GET app/product/imageRecognition", r =>
            {
                string name = r.Query["fileName"] ?? "";
                var p = Rows("products").FirstOrDefault(x => name != "" && Str(x, "image") == name);
                if (p == null) return Fail(1022, "没有你要找的图像识别资源");
                return Ok(Page(r, new object[] { new { id = Int(p, "id"), androidResourceUrl = Bundle(p), iosResourceUrl = Bundle(p), version = Str(p, "version") } }));
            });
            Route("POST app/book/resource", r =>
            {
                int id = Number(r.Arg("productId"), -1);
                bool onPage = Rows("books").Any(b => b["bookResourceList"].AsArray().Any(x => Int(x.AsObject(), "productId") == id));
                var p = onPage ? ProductData(id) : null;
                // Without content: a refusal's content is the contact of an expired book licence.
                return p == null ? JsonReply(new { code = 404, message = "没有找到对应的资源" }) : Ok(Product(p, UserOf(r)));
            });
        }
    }
}
