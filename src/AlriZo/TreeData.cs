/*
 * Defines the tree data model. CurveConfig holds line style settings next to their defaults.
 * TreeData holds the nodes as a list and as an id-keyed dictionary, plus node pairs and the tree's
 * root and highest ids. TreeNodeInfo describes one node, and TreeUsersNodeData lists users. Each
 * ResetData returns its holder to an empty or default state.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AlriZo
{
    /// <summary>
    /// Live line settings sit beside their default copies, and ResetData copies the defaults back.
    /// A change to a default therefore takes effect only on the next reset.
    /// </summary>
    public class CurveConfig:MonoBehaviour
    {
        public GameObject midMeta, metaCurve;
        public float lineRadius;
        public string lineColor;
        public string curveType;
        public int curveNodeLen;
        public float defaultLineRadius;
        public string defaultLineColor;
        public string defaultCurveType;
        public int defaultCurveNodeLen;
        /// <summary>
        /// midMeta and metaCurve are left untouched by the reset.
        /// </summary>
        public void ResetData()  
        {
            this.lineRadius = defaultLineRadius;
            this.lineColor = defaultLineColor;
            this.curveType = defaultCurveType;
            this.curveNodeLen = defaultCurveNodeLen;
        }
    }
    public class TreeData : MonoBehaviour
    {
        //树数据
        public List<TreeNodeInfo> nodeInfoList = new List<TreeNodeInfo>();
        public List<NodePair> nodePairList = new List<NodePair>();
        public Dictionary<int, TreeNodeInfo> idNodeInfoDict = new Dictionary<int, TreeNodeInfo>();
        /// <summary>
        /// Both ids start at -1 and return to -1 on reset, together with isEmpty set to true.
        /// </summary>
        public int rootNodeId = -1;
        public int maxNodeId = -1;
        public string treeName = "";
        public string treeId = "";
        public bool isEmpty = true;
        public void ResetData()
        {
            if(nodeInfoList!=null)nodeInfoList.Clear();
            if(nodePairList!=null)nodePairList.Clear();
            if(idNodeInfoDict!=null)idNodeInfoDict.Clear();
            rootNodeId = -1;
            maxNodeId = -1;
            treeName = "";
            treeId = "";
            isEmpty = true;
        }
    }
    public class TreeNodeInfo : MonoBehaviour
    {
        public string type;
        public int id;
        public string date;
        public string title;
        public string content;
        public string image;
        public string url;
        public Vector3 initPosition;
        public float distanceToCam;
        public float rayDisToCam;
        public string rayHitUnitName;
        public bool isStar;
        public int adminId;
        public List<BasicUser> memberId;
        public string visibility;
        public string status;
        public int viewable;
        /// <summary>
        /// Logs the text fields and viewable on one line. Position, distances, users, visibility
        /// and status are left out.
        /// </summary>
        public void PrintOut()
        {
            Debug.Log("type:" + type + " id:" + id + " date:" + date + " title:" + title +
                " content:" + content + " image:" + image + " url:" + url + " viewable:" + viewable);
        }
    }


    /// <summary>
    /// Holds a list of BasicUser entries, which starts empty.
    /// </summary>
    public class TreeUsersNodeData:MonoBehaviour
    {
        public List<BasicUser> usersList = new List<BasicUser>();
    }
}
