// Stand-in of the embedded web browser asset's JSON value, the data a Browser hands to onLoad and
// onFetchError: an object whose members are read by name and cast to int or string.
using System.Collections.Generic;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class JSONNode
    {
        private readonly object value;
        private Dictionary<string, JSONNode> members;

        public JSONNode()
        {
        }

        private JSONNode(object value)
        {
            this.value = value;
        }

        /// <summary>
        /// A missing member reads as an empty value (0 as int, null as string).
        /// </summary>
        public JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (members != null && members.TryGetValue(key, out node))
                {
                    return node;
                }
                return new JSONNode();
            }
            set
            {
                if (members == null)
                {
                    members = new Dictionary<string, JSONNode>();
                }
                members[key] = value;
            }
        }

        public static implicit operator JSONNode(int value)
        {
            return new JSONNode(value);
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONNode(value);
        }

        public static explicit operator int(JSONNode node)
        {
            return node.value is int ? (int)node.value : 0;
        }

        public static explicit operator string(JSONNode node)
        {
            return node.value as string;
        }
    }
}
