using System.Collections.Generic;
using QuariDex.Base.Instance;

namespace AlriZo
{
    /// <summary>
    /// Loads node pictures one at a time: the next loader starts when the current one calls back.
    /// </summary>
    public class TreeNodeQueue : MonoSingleton<TreeNodeQueue>
    {
        private Queue<KeyValuePair<SimpleLoad, TreeNodeInfo>> waitQueue = new Queue<KeyValuePair<SimpleLoad, TreeNodeInfo>>();
        private SimpleLoad curLoader;
        private bool isLoading = false;

        /// <summary>
        /// Queues the node's picture; it starts at once when nothing is loading.
        /// </summary>
        public void AddSimpleLoadItem(SimpleLoad loader, TreeNodeInfo nodeInfo)
        {
            waitQueue.Enqueue(new KeyValuePair<SimpleLoad, TreeNodeInfo>(loader, nodeInfo));
            if (!isLoading)
            {
                LoadNext();
            }
        }

        /// <summary>
        /// Drops the waiting pictures and stops listening to the one loading now.
        /// </summary>
        public void Clear()
        {
            waitQueue.Clear();
            if (curLoader != null)
            {
                curLoader.RemoveLoadCallback();
            }
            curLoader = null;
            isLoading = false;
        }

        private void LoadNext()
        {
            curLoader = null;
            if (waitQueue.Count == 0)
            {
                isLoading = false;
                return;
            }
            isLoading = true;
            KeyValuePair<SimpleLoad, TreeNodeInfo> item = waitQueue.Dequeue();
            curLoader = item.Key;
            curLoader.AddLoadCallback(LoadOver);
            curLoader.TriggerLoad(item.Value.image);
        }

        private void LoadOver(int code)
        {
            curLoader.RemoveLoadCallback();
            LoadNext();
        }

        void Update()
        {
            // A loader destroyed while loading (its node deleted) never calls back; go on without
            // it.
            if (isLoading && curLoader == null)
            {
                LoadNext();
            }
        }
    }
}
