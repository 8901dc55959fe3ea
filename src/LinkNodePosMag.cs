/*
 * Draws curves between linked nodes. After a one-second delay, Update runs every tween seconds and
 * adds a BezierPlot component for each directed pair not seen before in any node's
 * linkedNodeIdList. It then moves each curve's end points to the frame edge anchors that face each
 * other on screen. nodePair and nodePairBezier share the "idA,idB" string key, so A to B and B to
 * A get separate curves. This class only adds curves; it never removes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkNodePosMag : MonoBehaviour
{
    public VolumetricLines.NodesCreator nodeMag;
    public AlriZo.CurveConfig curveConfig;
    /// <summary>
    /// Keyed "idA,idB" with idB as the value; only the keys are read back.
    /// </summary>
    public Dictionary<string, int> nodePair;
    public List<VolumetricLines.BezierPlot> bezierList;
    public Dictionary<string, VolumetricLines.BezierPlot> nodePairBezier;
    public float tween = 0.2f;
    public bool isRun = false;
    
    public float tick;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("HOHO~~~");
        bezierList = new List<VolumetricLines.BezierPlot>();
        nodePairBezier = new Dictionary<string, VolumetricLines.BezierPlot>();
        nodePair = new Dictionary<string, int>();
        // isRun stays false for one second, so Update does nothing until then.
        Invoke("DelayTrigger", 1.0f);
        
    }

    private void DelayTrigger()
    {
        isRun = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (!isRun) return;
        // Throttle: with tween 0.2, a frame at 5.00 sets tick to 5.20, and every frame up to 5.20
        // returns early.
        if (Time.time > tick)
        {
            tick = Time.time + tween;
        }
        else
        {
            return;
        }
        // Check Relationship
        for (int i = 0; i < nodeMag.nodeList.Length; i++)
        {
            MetaNode metaNode = nodeMag.nodeList[i].GetComponent<MetaNode>();
            for (int j = 0; j < metaNode.linkedNodeIdList.Count; j++)
            {
                int idA = metaNode.id;
                int idB = metaNode.linkedNodeIdList[j];
                // The key holds both ids, so a pair is registered once however often it is seen;
                // the reverse order is a different key.
                if (!nodePair.ContainsKey(idA.ToString() + "," + idB.ToString()))
                {
                    nodePair[idA.ToString() + "," + idB.ToString()] = idB;
                    // Every curve is a component on this one GameObject. isRefByGameObj false
                    // marks it for the end point update below.
                    VolumetricLines.BezierPlot bezierPlot = gameObject.AddComponent<VolumetricLines.BezierPlot>();
                    bezierPlot.curveType = "far";
                    bezierPlot.len = curveConfig.curveNodeLen;
                    bezierPlot.metaCurve = curveConfig.metaCurve;
                    bezierPlot.isRefByGameObj = false;
                    string triggerKey = idA.ToString() + "," + idB.ToString();
                    nodePairBezier[triggerKey] = bezierPlot;
                    bezierList.Add(bezierPlot);
                }
            }
        }

        // Check Update

        foreach (KeyValuePair<string, int> pair in nodePair)
        {
            string inKeyStr = pair.Key;
            string[] keyStrArr = inKeyStr.Split(',');
            // A key without a comma ends the whole Update, not just this pair; keys built above
            // always contain one.
            if (keyStrArr.Length < 2)
            {
                return;
            }
            int indexA;
            // The TryParse results are ignored; a failed parse leaves the id at 0.
            int.TryParse(keyStrArr[0], out indexA);
            int indexB;
            int.TryParse(keyStrArr[1], out indexB);
            // Pairs with a node missing from relDict are skipped, and their curves keep their last
            // end points.
            if (nodeMag.relDict.ContainsKey(indexA) && nodeMag.relDict.ContainsKey(indexB))
            {
                Vector3 aPos = nodeMag.relDict[indexA].transform.position;
                Vector3 bPos = nodeMag.relDict[indexB].transform.position;
                Camera mainCamera = Camera.main;
                Vector3 aScreenPos = mainCamera.WorldToScreenPoint(aPos);
                Vector3 bScreenPos = mainCamera.WorldToScreenPoint(bPos);
                // Each end's direction is measured from its own screen point toward the other, so
                // the curve leaves each frame on the side facing the other node.
                string aDir = NodePosCal.DirectionCheck(aScreenPos, bScreenPos);
                string bDir = NodePosCal.DirectionCheck(bScreenPos, aScreenPos);
                string curKeyStr = indexA.ToString() + "," + indexB.ToString();
                VolumetricLines.BezierPlot bezierPlot;
                // The curve exists because the loop above created it under the same key.
                nodePairBezier.TryGetValue(curKeyStr, out bezierPlot);
                if (!bezierPlot.isRefByGameObj)
                {
                    MetaNode metaNode = nodeMag.relDict[indexA].GetComponent<MetaNode>();
                    MetaNode metaNode1 = nodeMag.relDict[indexB].GetComponent<MetaNode>();
                    bezierPlot.p0V = metaNode.frame.GetComponent<AlignTheEdge>().getAnchorPos(aDir);
                    bezierPlot.p2V = metaNode1.frame.GetComponent<AlignTheEdge>().getAnchorPos(bDir);

                }
            }
        }
        
        
    }
}
