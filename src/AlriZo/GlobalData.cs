namespace AlriZo
{
    public class GlobalData
    {
        /// <summary>
        /// True while a node is being dragged; DragClusterHub sets and clears it.
        /// </summary>
        public static bool isOnDragUnit = false;
    }
}
