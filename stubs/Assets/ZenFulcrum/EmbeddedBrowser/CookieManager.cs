// Stand-in of the embedded web browser asset's cookie store of a Browser.
namespace ZenFulcrum.EmbeddedBrowser
{
    public class CookieManager
    {
        private readonly Browser browser;

        public CookieManager(Browser browser)
        {
            this.browser = browser;
        }

        /// <summary>
        /// Deletes the browser's cookies. The stand-in's page fetches keep none, so nothing is left
        /// to delete.
        /// </summary>
        public void ClearAll()
        {
        }
    }
}
