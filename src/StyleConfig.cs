/// <summary>
/// Layout switch of the tree: true places children in rings around their parent, false lets
/// nodes take their saved positions.
/// </summary>
public class StyleConfig
{
    public static bool IS_TREE_STYLE = false;
}
