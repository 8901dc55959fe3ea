/*
 * Builds and edits a node tree shown in 3D. Node records in treeData are instantiated from a
 * template as MetaNode objects, kept both in a list and in an id dictionary in treeVisualData.
 * Directed parent-child pairs become child dictionaries and parent ids, with a single parent per
 * node. Relation, position and display steps look nodes up by id, so they need the objects
 * GenPlane creates. Removals clear every link and rebuild from the pair list. After linking, a
 * breadth-first walk records each node's whole subtree and, under the root, its layer depth.
 */
using UnityEngine;
using CalreRexFramework;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

namespace AlriZo
{
    public class TreeGenHub : BaseHub
    {
        public GameObject metaPlane;
        /// <summary>
        /// Holds the record count as of the last GenPlane; later adds and removals do not update
        /// it.
        /// </summary>
        public int nodeLen;

        public Vector3 zeroPoint;
        public TreeData treeData;
        public TreeUsersNodeData usersData;
        public TreeVisualData treeVisualData;
        public UIConfigData uiConfigData;

        public Transform rotationTarget;

        public void GenPlane()
        {
            // Starts from fresh, empty visual collections and creates one object per record in
            // list order. Right after this, visualNodeList index i matches nodeInfoList index i.
            treeVisualData.idVisualNodeDict = new Dictionary<int, GameObject>();
            nodeLen = treeData.nodeInfoList.Count;
            treeVisualData.visualNodeList = new List<GameObject>();

            for(var i=0; i< treeData.nodeInfoList.Count; i++)
            {
                CreateNewNode(treeData.nodeInfoList[i].id);
            }
        }

        public int AddNewNode(string type, string title, string content, string imageLink, string pageLink, int viewable)
        {
            // Tries up to 10 successive ids above maxNodeId and keeps the first one not in
            // idNodeInfoDict. maxNodeId advances on every try. For example, with maxNodeId 7 and 8
            // taken, the new id is 9. If all 10 are taken, j ends at 10, -1 is returned and
            // nothing is added.
            var j = 0;
            var tmp_id = -1;
            for (; j < 10; j++)
            {
                treeData.maxNodeId++;
                tmp_id = treeData.maxNodeId;
                if (!treeData.idNodeInfoDict.ContainsKey(tmp_id))
                {
                    print("new id generated:" + tmp_id);
                    break;
                }
            }

            if (j >= 10)
            {
                return -1;
            }

            var newNode = new TreeNodeInfo();
            newNode.type = type;
            newNode.title = title;
            newNode.content = content;
            newNode.image = imageLink;
            newNode.url = pageLink;
            newNode.viewable = viewable;
            newNode.id = tmp_id;

            // The record goes into both the list and the id dictionary and then gets a visual
            // object. It has no parent until a pair is added.
            treeData.nodeInfoList.Add(newNode);
            treeData.idNodeInfoDict[newNode.id] = newNode;

            CreateNewNode(newNode.id);

            return newNode.id;
        }

        public void UpdateNodeInfo(int targetId, string type, string title, string content, string imageLink, string pageLink, int viewable)
        {
            TreeNodeInfo tmpNodeInfo;
            // Edits the stored record in place. An unknown id is ignored, and no visual refresh is
            // done here.
            if(treeData.idNodeInfoDict.TryGetValue(targetId, out tmpNodeInfo))
            {
                tmpNodeInfo.type = type;
                tmpNodeInfo.title = title;
                tmpNodeInfo.content = content;
                tmpNodeInfo.image = imageLink;
                tmpNodeInfo.url = pageLink;
                tmpNodeInfo.viewable = viewable;
            }
        }

        void CreateNewNode(int inNodeId)
        {
            // The template must carry a MetaNode. A repeated id overwrites the dictionary entry
            // but still appends to the list.
            GameObject obj = Instantiate(metaPlane);
            obj.GetComponent<MetaNode>().id = inNodeId;

            if(obj.GetComponent<MetaNode>().id == treeData.rootNodeId)
            {
                obj.GetComponent<MetaNode>().isRootNode = true;
            }

            treeVisualData.visualNodeList.Add(obj);
            treeVisualData.idVisualNodeDict[obj.GetComponent<MetaNode>().id] = obj;
        }

        public void GenNodeRelations()
        {
            // Links pairs in list order, then recomputes subtree sets and layers.
            for(var i=0; i< treeData.nodePairList.Count; i++)
            {
                AddRelationsToVisualNode(i);
            }

            print("===children cluster===");
            TraversalChildCluster();
        }

        void AddRelationsToVisualNode(int pairIndex)
        {
            //prevent ring relations
            GameObject childObj = null;
            // nodeAId is the parent and nodeBId the child.
            var parentId = treeData.nodePairList[pairIndex].nodeAId;
            var childId = treeData.nodePairList[pairIndex].nodeBId;

            // The parent is read with the indexer before the TryGetValue check, so it must already
            // have a visual object.
            Dictionary<int, GameObject> childDict = treeVisualData.idVisualNodeDict[parentId].GetComponent<MetaNode>().childDict;

            if (treeVisualData.idVisualNodeDict.TryGetValue(parentId, out childObj))
            {
                // Skips a child already linked to this parent. childObj serves only as a throwaway
                // out value in these checks.
                if(!childDict.TryGetValue(childId, out childObj))
                {
                    if(treeVisualData.idVisualNodeDict.TryGetValue(childId, out childObj))
                    {
                        //only add to relationship in single direction
                        if (treeVisualData.idVisualNodeDict[childId].GetComponent<MetaNode>().parent_id == -1)
                        {
                            // A child that already has a parent is left alone, so among pairs
                            // naming the same child the first one in the list wins. The link is
                            // stored on both sides: in the parent's childDict and in the child's
                            // parent_id.
                            treeVisualData.idVisualNodeDict[parentId].GetComponent<MetaNode>().childDict[childId] = treeVisualData.idVisualNodeDict[childId];
                            treeVisualData.idVisualNodeDict[childId].GetComponent<MetaNode>().parent_id = parentId;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each node with children, walks its descendants breadth-first and stores each one in
        /// childClusterDict. The dictionary therefore holds the whole subtree, not just direct
        /// children.
        /// </summary>
        void TraversalChildCluster()
        {
            //init
            for(var i=0; i< treeVisualData.visualNodeList.Count; i++)
            {
                var node = treeVisualData.visualNodeList[i].GetComponent<MetaNode>();
                // Every layer is reset to 0 and every subtree set emptied first, so nodes outside
                // the root's subtree stay at layer 0.
                node.layerIndex = 0;
                node.childClusterDict.Clear();
            }

            for(var i=0; i< treeVisualData.visualNodeList.Count; i++)
            {
                var node = treeVisualData.visualNodeList[i].GetComponent<MetaNode>();

                if (node != null && node.childDict.Count > 0)
                {
                    List<GameObject> queueList = new List<GameObject>();

                    //add first child node
                    foreach (KeyValuePair<int, GameObject> item in node.childDict)
                    {
                        GameObject childObj = item.Value;
                        queueList.Add(childObj);
                    }

                    while (queueList.Count > 0)
                    {
                        var initNode = queueList[0];
                        var initNodeMeta = initNode.GetComponent<MetaNode>();
                        node.childClusterDict[initNodeMeta.id] = initNode;

                        // Layers are set only during the walk from the root. Each node gets its
                        // parent's layer plus one, and breadth-first order ensures the parent was
                        // set first. For example: root 0, its child 1, a grandchild 2.
                        if (node.id == treeData.rootNodeId)
                        {
                            var parentMetaNode = treeVisualData.idVisualNodeDict[initNodeMeta.parent_id].GetComponent<MetaNode>();
                            if (parentMetaNode != null)
                            {
                                initNodeMeta.layerIndex = parentMetaNode.layerIndex + 1;
                            }
                        }

                        //add child of childnode to list
                        foreach (KeyValuePair<int, GameObject> item in initNodeMeta.childDict)
                        {
                            GameObject childObj = item.Value;

                            // Skips descendants already recorded, so the walk ends even if links
                            // loop back.
                            if (node.childClusterDict.ContainsKey(childObj.GetComponent<MetaNode>().id) == false)
                            {
                                queueList.Add(childObj);
                            }
                        }

                        queueList.RemoveAt(0);
                    }

                    queueList.Clear();
                    queueList = null;
                }
            }
        }

        public void GenNodePostions()
        {
            // In tree style, places nodes breadth-first from the root. Each child sits one
            // layerHeight above its parent on a circle of radius layerRange around it, with random
            // jitter within offsetRange on each axis. The root itself is not moved.
            if (StyleConfig.IS_TREE_STYLE)
            {
                var posCounter = 0;
                var rootMetaNode = treeVisualData.idVisualNodeDict[treeData.rootNodeId];
                List<GameObject> queueList = new List<GameObject>();

                queueList.Add(rootMetaNode);

                print("--------=========---------");

                // posCounter counts placed children and stops placement once it reaches the number
                // of pairs.
                while (queueList.Count > 0 && posCounter < treeData.nodePairList.Count)
                {
                    var thisQueueNode = queueList[0];
                    MetaNode thisNodeMeta = thisQueueNode.GetComponent<MetaNode>();
                    

                    Dictionary<int, GameObject> childDict = thisNodeMeta.childDict;

                    print("meta node:" + thisNodeMeta.id + " pos:" + thisQueueNode.transform.position.y + " child len:" + childDict.Count);

                    if (childDict.Count == 0)
                    {
                        queueList.Remove(thisQueueNode);
                        continue;
                    }

                    // Spreads the children evenly around the circle. For example, 4 children are
                    // 2π/4 apart, at 0°, 90°, 180° and 270°, each shifted by the base arc.
                    var initArc = 2* Mathf.PI / childDict.Count; 
                    // parentBaseArc is the angle at which this node was placed around its own
                    // parent, so each fan turns with its parent's direction.
                    var baseArc = thisNodeMeta.parentBaseArc;
                    var arcCounter = 0;

                    foreach (KeyValuePair<int, GameObject> child in childDict)
                    {
                        GameObject childObj = child.Value;

                        var yPos = thisQueueNode.transform.position.y + treeVisualData.layerHeight + UnityEngine.Random.Range(-treeVisualData.offsetRange.y, treeVisualData.offsetRange.y);
                        var radius = treeVisualData.layerRange;

                        var oriRotationArc = initArc * arcCounter;

                        var xPos = radius  * Mathf.Cos(oriRotationArc + baseArc) + thisQueueNode.transform.position.x + UnityEngine.Random.Range(-treeVisualData.offsetRange.x, treeVisualData.offsetRange.x);
                        var zPos = radius* Mathf.Sin(oriRotationArc + baseArc) + thisQueueNode.transform.position.z + UnityEngine.Random.Range(-treeVisualData.offsetRange.z, treeVisualData.offsetRange.z);

                        Vector3 initPos = new Vector3(xPos, yPos, zPos);
                        childObj.transform.position = initPos;
                        // Stores the child's angle without the base arc, so the offset is
                        // inherited only one layer deep and does not add up across layers.
                        childObj.GetComponent<MetaNode>().parentBaseArc = oriRotationArc;

                        queueList.Add(childObj);
                        arcCounter++;
                        posCounter++;
                    }

                    queueList.Remove(thisQueueNode);
                }
                print("ParentList.Count:" + queueList.Count);
            }
            else
            {
                for(var i=0; i< treeVisualData.visualNodeList.Count; i++)
                {
                    // Relies on visualNodeList and nodeInfoList sharing the same order, as
                    // GenPlane builds them. Each node goes to zeroPoint plus its stored
                    // initPosition.
                    treeVisualData.visualNodeList[i].transform.position = zeroPoint + new Vector3(treeData.nodeInfoList[i].initPosition.x, treeData.nodeInfoList[i].initPosition.y, treeData.nodeInfoList[i].initPosition.z);
                }
            }
        }

        public void TriggerNodeLoadData()
        {
            print("---=== TriggerNodeLoadData ===---");
            for(var i=0;i< treeData.nodeInfoList.Count; i++)
            {
                DisplaySingleNode(treeData.nodeInfoList[i].id);
            }
        }

        public void DisplaySingleNode(int id)
        {
            // Both the visual object and the record are read with the indexer, so both must exist
            // for this id.
            var loader = treeVisualData.idVisualNodeDict[id].GetComponent<SimpleLoad>();
            var nodeMeta = treeVisualData.idVisualNodeDict[id].GetComponent<MetaNode>();
            var nodeInfo = treeData.idNodeInfoDict[id];

            print("id:" + nodeMeta.id + "," + nodeMeta.layerIndex+ " type:" + nodeInfo.type);
            loader.LoadDefaultIcon(nodeInfo.type);
            // Only an image link of at least 5 characters is queued for loading through
            // TreeNodeQueue. Shorter ones keep the default icon for the type.
            if (nodeInfo.image.Length >= 5)
            {
                TreeNodeQueue.Instance.AddSimpleLoadItem(loader, nodeInfo);
            }

            //改浏览权限
            if (nodeInfo.type == "ARTICLE" && nodeInfo.viewable < 1)
            {
                // Only articles with viewable below 1 hide their preview; other types never do.
                nodeMeta.isHidePreview = true;
            }
            else
            {
                nodeMeta.isHidePreview = false;
            }

            //图可以预览;文章可以预览，需要在预览图片的collider 的enable 来做改变
            if (nodeInfo.viewable > 0)
            {
                // The image collider follows viewable for every type: it is on only above 0. For
                // example, 1 turns it on, while 0 or -1 turn it off.
                nodeMeta.img.GetComponent<MeshCollider>().enabled = true;
            }
            else
            {
                nodeMeta.img.GetComponent<MeshCollider>().enabled = false;
            }

            // The icon states read parent_id, so relations should already be built when this runs.
            LinkIconStatusChg(id);
            DelIconStatusChg(id);
            nodeMeta.CameraFaceConfig(rotationTarget);
            nodeMeta.UpdateInfo(nodeInfo.title);
            nodeMeta.DelayCalSize();
        }

        public void UpdateUnitStyle()
        {
            for(var i=0; i< treeVisualData.visualNodeList.Count; i++)
            {
                // Every visual object must carry a TreeNodeAlpha.
                treeVisualData.visualNodeList[i].GetComponent<TreeNodeAlpha>().ChangeUnitStyle(uiConfigData.bGPanelColor, uiConfigData.titleColor);
            }
        }

        public void UpdateUnitStyleAt(int index)
        {
            GameObject targetObj;
            // The argument is a node id, not a list index. An unknown id leaves targetObj null,
            // and nothing happens.
            treeVisualData.idVisualNodeDict.TryGetValue(index, out targetObj);
            if(targetObj != null)
            {
                targetObj.GetComponent<TreeNodeAlpha>().ChangeUnitStyle(uiConfigData.bGPanelColor, uiConfigData.titleColor);
            }
        }

        public void UpdateIconStatus()
        {
            for(var i=0; i< treeData.nodeInfoList.Count;i++)
            {
                // Refreshes only the link icons, not the delete icons.
                LinkIconStatusChg(treeData.nodeInfoList[i].id);
            }
        }

        //change with node id
        public void LinkIconStatusChg(int id)
        {
            var nodeMeta = treeVisualData.idVisualNodeDict[id].GetComponent<MetaNode>();
            // A non-root node without a parent shows Add, and any node with a parent shows Del. A
            // root without a parent gets the empty state.
            if (nodeMeta.parent_id == -1 && !nodeMeta.isRootNode)
            {
                nodeMeta.linkedIcon.GetComponent<LinkIcon>().ChangeIcon("Add");
            }
            else if (nodeMeta.parent_id != -1)
            {
                nodeMeta.linkedIcon.GetComponent<LinkIcon>().ChangeIcon("Del");
            }
            else if (nodeMeta.isRootNode)
            {
                nodeMeta.linkedIcon.GetComponent<LinkIcon>().ChangeIcon("");
            }
        }

        //change with node id
        public void DelIconStatusChg(int id)
        {
            var nodeMeta = treeVisualData.idVisualNodeDict[id].GetComponent<MetaNode>();
            // Every node except the root offers deletion.
            if (!nodeMeta.isRootNode)
            {
                nodeMeta.delIcon.GetComponent<DelIcon>().ChangeIcon("On");
            }
            else
            {
                nodeMeta.delIcon.GetComponent<DelIcon>().ChangeIcon("");
            }
        }

        public List<GameObject> GetvisualNodeList()
        {
            return treeVisualData.visualNodeList;
        }

        //create a new relationship between two nodes
        //the relation is directional
        public void AddRelationPair(NodePair nodePair)
        {
            //check if the child is already a child node
            MetaNode nodeA = treeVisualData.idVisualNodeDict[nodePair.nodeAId].GetComponent<MetaNode>();
            MetaNode nodeB = treeVisualData.idVisualNodeDict[nodePair.nodeBId].GetComponent<MetaNode>();
            // Both ids must already have visual objects, since the indexer lookups come first.
            if(nodeA != null && nodeB != null)
            {
                if(nodeA.id != nodeB.id)//Single link and sinlge target test
                {
                    //If A is a child, it can not be a parent node
                    if (nodeA.id == treeData.rootNodeId || nodeA.parent_id != -1)
                    {
                        //if B is a parent node, it can not be a child node
                        if (nodeB.id != treeData.rootNodeId && nodeB.parent_id == -1)
                        {
                            //circel call test
                            if (!nodeB.childDict.ContainsKey(nodeA.id) && !nodeA.childDict.ContainsKey(nodeB.id))
                            {
                                // A pair is stored only when A is the root or already linked, B is
                                // an unlinked non-root, and neither lists the other as a direct
                                // child. Linking then re-runs over all pairs. Rejected pairs are
                                // dropped silently. For example, linking two fresh nodes fails
                                // because A has no parent yet.
                                treeData.nodePairList.Add(nodePair);

                                //refresh
                                GenNodeRelations();
                            }
                        }
                   
                    }
                }
            }
        }

        public void RemoveNodeById(int id, bool couldDelRoot, bool genNodeRelation)
        {
            // The root is kept unless couldDelRoot is true. An id with no record returns before
            // any visual is touched.
            if (id == treeData.rootNodeId && couldDelRoot == false)
            {
                return;
            }

            //Remove From Data List
            //Remove the node info
            TreeNodeInfo nodeInfo;
            if (treeData.idNodeInfoDict.TryGetValue(id, out nodeInfo))
            {
                var pairListLen = treeData.nodePairList.Count;
                // Matching pairs are collected first and removed afterwards, so the indexed loop
                // over the pair list is not disturbed. Every pair naming the id as parent or child
                // goes.
                List<NodePair> removePairList = new List<NodePair>();

                //remove relation pair
                for (var i = 0; i < pairListLen; i++)
                {
                    var tmpPair = treeData.nodePairList[i];

                    if (tmpPair.nodeAId == id || tmpPair.nodeBId == id)
                    {
                        removePairList.Add(tmpPair);
                    }
                }

                for(var i=0;i< removePairList.Count; i++)
                {
                    treeData.nodePairList.Remove(removePairList[i]);
                }

                removePairList.Clear();

                //node info list
                for (var i = 0; i < treeData.nodeInfoList.Count; i++)
                {
                    // Removes only the first record with this id.
                    if(treeData.nodeInfoList[i].id == id)
                    {
                        treeData.nodeInfoList.RemoveAt(i);
                        break;
                    }
                }

                //id-nodeInfo dict
                treeData.idNodeInfoDict.Remove(id);
            }
            else
            {
                return;
            }


            //Remove From Visual Data
            for(var i=0;i< treeVisualData.visualNodeList.Count; i++)
            {
                var curNode = treeVisualData.visualNodeList[i];

                //aggresive: drop the relationship when node is deleted
                curNode.GetComponent<MetaNode>().childDict.Clear();
                // Clears every link in the scene, not just those of the deleted node. Links exist
                // again only after GenNodeRelations rebuilds them from the remaining pairs; with
                // genNodeRelation false, the caller has to do that.
                curNode.GetComponent<MetaNode>().parent_id = -1;
            }

            GameObject targetObj;
            treeVisualData.idVisualNodeDict.TryGetValue(id, out targetObj);  
            if (targetObj != null)
            {
                //remove data
                treeVisualData.visualNodeList.Remove(targetObj);
                // The object leaves both collections before Destroy, so no lookup can return it.
                // Unity applies Destroy later in the frame.
                treeVisualData.idVisualNodeDict.Remove(id);
                Destroy(targetObj);
            }

            if (genNodeRelation)
            {
                GenNodeRelations();
            }
        }


        //remove the parent relation only
        public void RemovePairRel(int id)
        {
            //Remove From Data List
            //Remove the node info
            TreeNodeInfo nodeInfo;
            // Unlinks a node from its parent only: the node and its pairs to its own children
            // remain. The node must have a visual object. The root and a node without a parent
            // return early.
            MetaNode nodeMeta = treeVisualData.idVisualNodeDict[id].GetComponent<MetaNode>();


            if (id == treeData.rootNodeId || nodeMeta == null || nodeMeta.parent_id == -1)
            {
                return;
            }

            if (treeData.idNodeInfoDict.TryGetValue(id, out nodeInfo))
            {
                var pairListLen = treeData.nodePairList.Count;
                List<NodePair> removePairList = new List<NodePair>();
                
                //remove relation pair
                for (var i = 0; i < pairListLen; i++)
                {
                    var tmpPair = treeData.nodePairList[i];

                    // Matches on the current parent_id, so only the pair that won during linking
                    // is removed. Other pairs naming this node as nodeB stay and may link it to
                    // another parent on rebuild.
                    if (tmpPair.nodeAId == nodeMeta.parent_id && tmpPair.nodeBId == id)
                    {
                        print("remove id pair:");
                        tmpPair.PrintOut();
                        removePairList.Add(tmpPair);
                    }
                }

                for (var i = 0; i < removePairList.Count; i++)
                {
                    treeData.nodePairList.Remove(removePairList[i]);
                }

                removePairList.Clear();

                print("==============");
                for (var i = 0; i < treeData.nodePairList.Count; i++)
                {
                    treeData.nodePairList[i].PrintOut();
                }
            }
            else
            {
                return;
            }


            //Remove From Visual Data
            for (var i = 0; i < treeVisualData.visualNodeList.Count; i++)
            {
                var curNode = treeVisualData.visualNodeList[i];

                //aggresive: drop the relationship when node is deleted
                curNode.GetComponent<MetaNode>().childDict.Clear();
                // Every link is cleared here, so the rebuild below is what restores all remaining
                // relations.
                curNode.GetComponent<MetaNode>().parent_id = -1;
            }

            GenNodeRelations();
        }
      
        public void RemoveAllNodes()
        {
            // Deletes the root's descendants first, then the root, then any records left over,
            // such as nodes never linked. Relations are rebuilt once at the end instead of after
            // each removal.
            var rootMeta = treeVisualData.idVisualNodeDict[treeData.rootNodeId].GetComponent<MetaNode>();
            //Remove all child node
            if (rootMeta != null && rootMeta.childClusterDict.Count > 0)
            {
                // RemoveNodeById does not modify childClusterDict and does not rebuild here, so
                // the dictionary can be iterated while nodes are removed.
                foreach (KeyValuePair<int, GameObject> item in rootMeta.childClusterDict)
                {
                    GameObject childObj = item.Value;
                    if (childObj != null)
                    {
                        // Passing false twice protects the root and skips the per-node rebuild.
                        RemoveNodeById(childObj.GetComponent<MetaNode>().id, false, false);
                    }
                }
            }

            //remove root node
            RemoveNodeById(treeData.rootNodeId, true, false);

            while (treeData.nodeInfoList.Count > 0)
            {
                // Each pass removes the head record, so the loop ends once the list is empty; the
                // root's record is already gone by then.
                RemoveNodeById(treeData.nodeInfoList[0].id, false, false);
            }

            GenNodeRelations();
        }
    }
}
