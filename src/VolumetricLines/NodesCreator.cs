/*
 * Builds a random tree of nodes and joins each parent to its children with animated volumetric
 * Bezier curves. Start clones nodeLen node prefabs and wires parent and child links through each
 * MetaNode's childDict and parent_id. It then calls genPostions, which spreads children in a ring
 * around their parent, and genCurves, which adds a bobbing anchor and a curve object for each
 * link. After the first three seconds, Update rebuilds every curve each frame from the parent,
 * anchor and child positions, so the lines follow the PingPongMove motion. relDict, which maps
 * node id to node, is the shared index all these steps read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VolumetricLines
{
    public class NodesCreator : MonoBehaviour
    {
        public int nodeLen;
        public GameObject[] nodeList;
        public Vector2[] nodeRelations;
        /// <summary>
        /// Maps each node id, its index in nodeList, to its object; Start fills it before any other
        /// method reads it.
        /// </summary>
        public Dictionary<int, GameObject> relDict;


        public GameObject metaNode;
        public GameObject metaCurveAnchorNode;
        public GameObject metaCurve;



        public float layerHeight;
        public float layerRange;
        public float anchorHeight;

        public Vector2 layerHeightRndRangeVector;
        public Vector2 layerRangeRndRangeVector;
        public Vector2 curveAnchorRndRangeVector;

        /// <summary>
        /// Segments per link curve in Update; each curve gets gizmosCurveLen + 1 points.
        /// </summary>
        public int gizmosCurveLen;

        bool curveInited = false;

        // Start is called before the first frame update
        void Start()
        {
            relDict = new Dictionary<int, GameObject>();


            nodeList = new GameObject[nodeLen];

            for (int i = 0; i < nodeList.Length; i++)
            {
                GameObject insNode = Instantiate(metaNode);
                insNode.GetComponent<MetaNode>().id = i;

                nodeList[i] = insNode;

                relDict[i] = insNode;
            }

            // A node gets at most one parent, so nodeLen - 1 slots are enough for every link; inx
            // is the next free slot.
            nodeRelations = new Vector2[nodeLen-1];
            int inx = 0;
            for (int i = 0; i < nodeLen - 1; i++)
            {
                // Integer Random.Range excludes its upper bound, so baseCount is 1 to 7.
                int baseCount = Random.Range(1, 8);

                int reCount = 0;
                // Only later ids are candidates, so a parent's id is always lower than its
                // children's and the links cannot form a cycle.
                for (int j = i + 1; j < nodeLen; j++)
                {

                    GameObject mBase;
                    Dictionary<int, GameObject> mBaseChildDict = relDict[i].GetComponent<MetaNode>().childDict;


                    // A candidate is taken only if it is not already a child of i and has no
                    // parent yet, shown by parent_id being -1.
                    if (relDict.TryGetValue(i, out mBase) && !mBaseChildDict.TryGetValue(j, out mBase) && relDict.TryGetValue(j, out mBase) && relDict[j].GetComponent<MetaNode>().parent_id == -1)
                    {

                        relDict[i].GetComponent<MetaNode>().childDict[j] = relDict[j];
                        relDict[j].GetComponent<MetaNode>().parent_id = i;

                        nodeRelations[inx] = new Vector2(i, j);
                        inx++;

                        reCount++;
                    }

                    // This check runs after every candidate, so node i gets at most baseCount + 1
                    // children; with baseCount 2 the scan stops right after the third link.
                    if (reCount > baseCount)
                        break;
                    

                }
            }


            // genPostions must run first, because genCurves places each anchor from its parent's
            // final position.
            genPostions();
            genCurves();
        }

        void genPostions() {

            // Parents are visited in rising id order and children have higher ids, so a node is
            // moved before it acts as a parent, and its own children are placed around its new
            // position.
            for (int i = 0; i < nodeRelations.Length-1; i++)
            {
                GameObject mBase = relDict[i];
                Dictionary<int, GameObject> mBaseChildDict = relDict[i].GetComponent<MetaNode>().childDict;

                // Children are spaced evenly on a circle; with 4 children rad is π/2, giving
                // angles of 0, 90, 180 and 270 degrees.
                float rad = 2 * Mathf.PI / mBaseChildDict.Count;
                int angNumb = 0;
                foreach (var kv in mBaseChildDict)
                {
                    GameObject curChild = kv.Value;

                    // Height and radius are scaled by random factors drawn between the x and y of
                    // each range vector.
                    float randY = mBase.transform.position.y + layerHeight * Random.Range(layerHeightRndRangeVector.x, layerHeightRndRangeVector.y);
                    float randR = layerRange * Random.Range(layerRangeRndRangeVector.x, layerRangeRndRangeVector.y);

                    float newX = randR * Mathf.Cos(rad * angNumb) + mBase.transform.position.x;
                    float newZ = randR * Mathf.Sin(rad * angNumb) + mBase.transform.position.z;


                    curChild.transform.position = new Vector3(
                        newX,
                        randY,
                        newZ);

                    angNumb++;
                }
            }

        }

        void genCurves() {

            for (int i = 0; i < nodeRelations.Length-1; i++)
            {
                GameObject mBase = relDict[i];
                Dictionary<int, GameObject> mBaseChildDict = relDict[i].GetComponent<MetaNode>().childDict;

                if (mBaseChildDict != null && mBaseChildDict.Count > 0)
                {
                    foreach (var kv in mBaseChildDict)
                    {
                        GameObject curChild = kv.Value;


                        // The anchor sits straight above or below the parent, offset only in
                        // height; Update uses it as the Bezier control point P1.
                        Vector3 anchorP = new Vector3(
                            mBase.transform.position.x,
                            mBase.transform.position.y + anchorHeight * Random.Range(curveAnchorRndRangeVector.x, curveAnchorRndRangeVector.y),
                            mBase.transform.position.z);


                        // anchorDict and curveDict use the child id as key, the same key as
                        // childDict, which is how Update pairs each child with its anchor and
                        // curve.
                        mBase.GetComponent<MetaNode>().anchorDict[kv.Key] = Instantiate(metaCurveAnchorNode, anchorP, Quaternion.identity);
                        mBase.GetComponent<MetaNode>().curveDict[kv.Key] = Instantiate(metaCurve, Vector3.zero, Quaternion.identity);

                    }
                }
            }


            for (int i = 0; i < nodeRelations.Length-1; i++)
            {
                GameObject mBase = relDict[i];
                // Parents and anchors bob vertically with a random speed and range; float
                // Random.Range can return either end of its range.
                mBase.GetComponent<PingPongMove>().moveSpeed = new Vector3(0, Random.Range(0.01f, 0.03f), 0);
                mBase.GetComponent<PingPongMove>().moveRangeLimit = new Vector3(0, Random.Range(0.5f, 1f), 0);
                mBase.GetComponent<PingPongMove>().PosUpdate();



                Dictionary<int, GameObject> mBaseAnchorDict = relDict[i].GetComponent<MetaNode>().anchorDict;

                if (mBaseAnchorDict != null && mBaseAnchorDict.Count > 0)
                {
                    foreach (var kv in mBaseAnchorDict)
                    {
                        GameObject curAnchor = mBaseAnchorDict[kv.Key];
                        curAnchor.GetComponent<PingPongMove>().moveSpeed = new Vector3(0, Random.Range(0.01f, 0.03f), 0);
                        curAnchor.GetComponent<PingPongMove>().moveRangeLimit = new Vector3(0, Random.Range(0.5f, 1f), 0);
                        curAnchor.GetComponent<PingPongMove>().PosUpdate();
                    }
                }
            }
        }



        // Update is called once per frame
        void Update()
        {
            // No curves are drawn during the first three seconds of play time.
            if (Time.time < 3)
                return;

            // Uses the same parent range as genCurves, so each anchorDict lookup below finds the
            // entry created there.
            for (int i = 0; i < nodeRelations.Length-1; i++)
            {
                GameObject mBase = relDict[i];
                Dictionary<int, GameObject> mBaseChildDict = relDict[i].GetComponent<MetaNode>().childDict;
                Dictionary<int, GameObject> mBaseCurveDict = relDict[i].GetComponent<MetaNode>().curveDict;

                if (mBaseChildDict != null && mBaseChildDict.Count > 0)
                {
                    foreach (var kv in mBaseChildDict)
                    {
                        GameObject curChild = kv.Value;



                        Vector3 P0 = mBase.transform.position;
                        Vector3 P1 = mBase.GetComponent<MetaNode>().anchorDict[kv.Key].transform.position;
                        Vector3 P2 = curChild.transform.position;




                        // A fresh array is built for each link every frame, since the curve is
                        // recomputed from the current moving positions.
                        Vector3[] arrPos = new Vector3[gizmosCurveLen + 1];

                        for (int j = 0; j <= gizmosCurveLen; j++)
                        {
                            // 贝塞尔曲线
                            // t from 0 -> 1  
                            // B(t) = (1-t)^2*P0+2t(1-t)P1+t^2*P2
                            float t = (float)j / gizmosCurveLen;
                            Vector3 B = (1 - t) * (1 - t) * P0 + 2 * t * (1 - t) * P1 + t * t * P2;

                            arrPos[j] = B;
                        }


                        GameObject curCurve;
                        // Links with no curve object, or whose curve object has been destroyed,
                        // are skipped.
                        if (mBaseCurveDict.TryGetValue(kv.Key, out curCurve)) {
                            if (curCurve != null) {
                                curCurve.GetComponent<VolumetricLineStripBehavior>().LineWidth = 0.3f;

                                // Both branches upload the points; the first also marks the strip
                                // as initialised.
                                if (!curCurve.GetComponent<VolumetricLineStripBehavior>().curveInited)
                                {

                                    curCurve.GetComponent<VolumetricLineStripBehavior>().UpdateLineVertices(arrPos);
                                    curCurve.GetComponent<VolumetricLineStripBehavior>().curveInited = true;
                                }
                                else {
                                    curCurve.GetComponent<VolumetricLineStripBehavior>().UpdateLineVertices(arrPos);
                                }
                            }
                        }

                        
                    }
                }
            }
        }

    }
}
