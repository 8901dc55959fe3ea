// Stand-in of the embedded web browser asset's handler that makes the Browser for a page's new window.
namespace ZenFulcrum.EmbeddedBrowser
{
    public interface INewWindowHandler
    {
        Browser CreateBrowser(Browser parent);
    }
}
