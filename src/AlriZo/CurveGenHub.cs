/*
 * Keeps one BezierPlot per tree edge. Each plot is added as a component on this GameObject, stored
 * in bezierList and keyed in nodePairBezier by "A,B", where A is nodeAId and B is nodeBId. Trigger
 * sets isRun after one second. From then on, Update calls Excute every tween seconds. Excute adds
 * plots for pairs in treeData.nodePairList that have none, then moves each plot's end points onto
 * the frame anchors of its two visual nodes. The remove methods keep the list and the dictionary
 * in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;
using VolumetricLines;

namespace AlriZo
{
    public class CurveGenHub : BaseHub
    {
        public TreeVisualData treeVisualData;
        public TreeData treeData;
        public CurveConfig curveConfig;
        /// <summary>
        /// Holds the same plots as nodePairBezier, so UpdateStyle can restyle them by index.
        /// </summary>
        public List<BezierPlot> bezierList = new List<BezierPlot>();
        /* nodePairId string key : Bezier Curve */
        public Dictionary<string, BezierPlot> nodePairBezier = new Dictionary<string, BezierPlot>();

        public float tween = 0.2f;
        /// <summary>
        /// Stays false until DelayRunEnabled runs, so Update does no work before Trigger plus one
        /// second.
        /// </summary>
        public bool isRun = false;
        float tick = 0;
        public Text debugText;

        public void Trigger()
        {
            Invoke("DelayRunEnabled", 1f);
        }
        private void DelayRunEnabled()
        {
            isRun = true;
        }

        /* recv remove node at id command */
        /* z removeParent means send from drag operation */
        public void RemoveNodeWithId(int id, bool removeParent = false)
        {
            // The root is never removed here, so curves that touch it stay.
            if (id == treeData.rootNodeId)
            {
                return;
            }
            // Keys are gathered first and deleted after the foreach, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<string> removeList = new List<string>();

            foreach(KeyValuePair<string, BezierPlot> tmpPair in nodePairBezier)
            {
                string curIdPairKey = tmpPair.Key;
                string[] idPairArray = curIdPairKey.Split(',');
                if (idPairArray.Length < 2)
                {
                    return;
                }
                int.TryParse(idPairArray[0], out int curANodeId);
                int.TryParse(idPairArray[1], out int curBNodeId);
                // With edges "3,7" and "7,9", removeParent on id 7 drops only "3,7", the link
                // whose B side is 7. Without it, both links are dropped.
                if (removeParent)
                {
                    if(id == curBNodeId)
                    {
                        removeList.Add(curIdPairKey);
                        continue;
                    }
                }
                else
                {
                    if (id == curANodeId || id == curBNodeId)
                    {
                        removeList.Add(curIdPairKey);
                        continue;
                    }
                }
            }

            for (int i=0; i<removeList.Count; i++)
            {
                if (nodePairBezier.ContainsKey(removeList[i]))
                {
                    // The plot is taken off the list and cleaned while its key still resolves.
                    // Only then is the component destroyed and the key dropped.
                    bezierList.Remove(nodePairBezier[removeList[i]]);
                    nodePairBezier[removeList[i]].Clean();
                    Destroy(nodePairBezier[removeList[i]]);
                    nodePairBezier.Remove(removeList[i]);
                }
            }
            removeList.Clear();
        }

        /* reset all curve */
        public void ResetData()
        {
            // Only the collections are emptied. Clean and Destroy are not called, so the
            // BezierPlot components stay on this GameObject.
            if(bezierList != null)
            {
                bezierList.Clear();
            }
            if(nodePairBezier != null)
            {
                nodePairBezier.Clear();
            }
        }

        public void RemoveAllNodes()
        {
            // Copies all keys first, for the same enumeration reason as in RemoveNodeWithId, then
            // tears each plot down as that method does.
            List<string> removeList = new List<string>();
            foreach (KeyValuePair<string, BezierPlot> tmpPair in nodePairBezier)
            {
                string curIdPairKey = tmpPair.Key;
                removeList.Add(curIdPairKey);
            }

            for (int i = 0; i < removeList.Count; i++)
            {
                if (nodePairBezier.ContainsKey(removeList[i]))
                {
                    bezierList.Remove(nodePairBezier[removeList[i]]);
                    nodePairBezier[removeList[i]].Clean();
                    Destroy(nodePairBezier[removeList[i]]);
                    nodePairBezier.Remove(removeList[i]);
                }
            }
            removeList.Clear();
        }

        public void UpdateStyle(float inLineWidth, Color inLineColor, string inCurveType)
        {
            // Restyles the plots in bezierList, which includes every plot Excute created.
            for(int tmpIndex = 0; tmpIndex < bezierList.Count; tmpIndex++)
            {
                bezierList[tmpIndex].UpdateStyle(inLineWidth, inLineColor, inCurveType);
            }
        }

        void Update()
        {
            /* limited execution */
            if (!isRun)
            {
                return;
            }
            // With tween 0.2, Excute runs about five times a second.
            if (Time.time > tick)
            {
                tick = Time.time + tween;
            }
            else
            {
                return;
            }
            Excute();
        }
        /* gen edge */
        public void Excute(bool bruteAddNew = false)
        {
            for(int i=0; i<treeData.nodePairList.Count; i++)
            {
                /* add new curve list */
                NodePair tmpNodePair = treeData.nodePairList[i];
                // The indexer throws KeyNotFoundException if nodeAId has no visual node yet.
                GameObject nodeA = treeVisualData.idVisualNodeDict[tmpNodePair.nodeAId];
                MetaNode nodeAMeta = nodeA.GetComponent<MetaNode>();
                string curIdPairKey = tmpNodePair.nodeAId.ToString() + "," + tmpNodePair.nodeBId.ToString();
                // Pairs that already have a key are skipped, so each "A,B" gets exactly one plot.
                if (!nodePairBezier.ContainsKey(curIdPairKey))
                {
                    /* add bezier into list */
                    BezierPlot plot = this.gameObject.AddComponent<BezierPlot>();
                    plot.lineRadius = curveConfig.lineRadius;
                    plot.lineColor = curveConfig.lineColor;
                    plot.curveType = curveConfig.curveType;
                    plot.len = curveConfig.curveNodeLen;
                    plot.metaCurve = curveConfig.metaCurve;
                    // bruteAddNew is passed straight to the plot's Init.
                    plot.Init(bruteAddNew);
                    // False marks the plot as one whose end points this hub sets in the refresh
                    // pass below.
                    plot.isRefByGameObj = false;
                    plot.pId0 = tmpNodePair.nodeAId;
                    plot.pId1 = tmpNodePair.nodeBId;
                    bezierList.Add(plot);
                    nodePairBezier[curIdPairKey] = plot;
                }
            }
            /* refresh each pair */
            foreach(KeyValuePair<string, BezierPlot> idPairPlot in nodePairBezier)
            {
                string[] idPairArray = idPairPlot.Key.Split(',');
                if (idPairArray.Length < 2)
                {
                    return;
                }
                int.TryParse(idPairArray[0], out int curANodeId);
                int.TryParse(idPairArray[1], out int curBNodeId);
                // Pairs whose nodes are not both present in idVisualNodeDict are left unchanged
                // for this pass.
                if (treeVisualData.idVisualNodeDict.ContainsKey(curANodeId) && treeVisualData.idVisualNodeDict.ContainsKey(curBNodeId))
                {

                    Vector3 taget0Pos = treeVisualData.idVisualNodeDict[curANodeId].transform.position;
                    Vector3 targetSPos = treeVisualData.idVisualNodeDict[curBNodeId].transform.position;
                    Camera mainCamera = Camera.main;
                    Vector3 scrATarget = mainCamera.WorldToScreenPoint(taget0Pos);
                    Vector3 scrSTarget = mainCamera.WorldToScreenPoint(targetSPos);
                    MetaNode curMetaNode0 = treeVisualData.idVisualNodeDict[curANodeId].GetComponent<MetaNode>();
                    MetaNode curMetaNodeS = treeVisualData.idVisualNodeDict[curBNodeId].GetComponent<MetaNode>();
                    // Each side picks an anchor direction from the two nodes' layers, once from A
                    // to B and once from B to A.
                    string p0Dir = NodePosCal.DirectionCheckByLayer(curMetaNode0, curMetaNodeS);
                    string pLastDir = NodePosCal.DirectionCheckByLayer(curMetaNodeS, curMetaNode0);
                    /* w/ forward layout */
                    if (p0Dir == "up")
                    {
                        // For vertical links, B's side is forced to the opposite of A's. If A
                        // leaves from "up", B is entered at "down", and the reverse. Other
                        // directions keep B's own check.
                        pLastDir = "down";
                    }else if(p0Dir == "down")
                    {
                        pLastDir = "up";
                    }
                    BezierPlot plot = idPairPlot.Value;
                    if (!plot.isRefByGameObj)
                    {
                        MetaNode curNode0 = treeVisualData.idVisualNodeDict[curANodeId].GetComponent<MetaNode>();
                        MetaNode curNodeS = treeVisualData.idVisualNodeDict[curBNodeId].GetComponent<MetaNode>();
                        // p0V sits on A's frame anchor and p2V on B's, both taken from each
                        // frame's AlignTheEdge.
                        plot.p0V = curNode0.frame.GetComponent<AlignTheEdge>().getAnchorPos(p0Dir);
                        plot.p2V = curNodeS.frame.GetComponent<AlignTheEdge>().getAnchorPos(pLastDir);
                    }
                    plot.Excute();
                }
            }
        }
    }
}
