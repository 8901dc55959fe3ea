// Stand-in of the embedded web browser asset's input source for a Browser (its UIHandler).
// Pages take no input here, so it has no members.
namespace ZenFulcrum.EmbeddedBrowser
{
    public interface IBrowserUI
    {
    }
}
