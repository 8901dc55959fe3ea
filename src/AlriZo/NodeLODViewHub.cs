using UnityEngine;
using UnityEngine.UI;
using CalreRexFramework;

namespace AlriZo
{
    /// <summary>
    /// Fades visible nodes by camera distance, blending with their current alpha, and tracks ray
    /// hits on the plane at the camera (CameraHitPlane).
    /// </summary>
    public class NodeLODViewHub : BaseHub
    {
        public TreeVisualData treeVisualData;
        public TreeData treeData;
        public MetaNode curOnMetaUnit;
        public GameObject viewCamera;

        public bool isRun = false;

        public Text debugText;
        /* calculated from the center of screen*/
        public float avgRayDistance = 0;
        /* base alpha for LOD */
        public float baseAlpha = 0.2f;
        public float ratio = 0.5f; 

        public void TriggerRun()
        {
            isRun = true;
        }

        void Awake()
        {
            viewCamera = GameObject.Find("Main Camera");
        }
        // Update is called once per frame
        void Update()
        {
            // With two or fewer nodes nothing is faded.
            if(!isRun || treeData.nodeInfoList.Count <= 2)
            {
                return;
            }
            float minDistance = 1000000;
            float maxDistance = 0;
            float minRayDistance = 1000000;
            float maxRayDistance = 0;
            string hitDebugStr = "";
            for (int i = 0; i < treeData.nodeInfoList.Count; i++)
            {
                int curUnitId = treeData.nodeInfoList[i].id;
                /* only calculate the visible unit */
                if (treeVisualData.idVisualNodeDict[curUnitId].GetComponent<MetaNode>().frame.GetComponent<Renderer>().isVisible)
                {
                    /* via ray-cast to ensure the background receive the ray, can move back forth to adjust the focus region */
                    GameObject curTarget = treeVisualData.idVisualNodeDict[curUnitId];
                    Vector3 fwd = curTarget.transform.TransformDirection(Vector3.forward);
                    Debug.DrawRay(curTarget.transform.position - fwd * 1f, -fwd * 1000, Color.green);
                    // The ray starts one unit toward the camera from the node and runs 1000 units
                    // on along -forward, so the node's own collider is not hit.
                    if (Physics.Raycast(curTarget.transform.position - fwd * 1f, -fwd, out RaycastHit hit, 1000))
                    {
                        /*debug all the info the ray could hit */
                        hitDebugStr += hit.transform.name + ":" + hit.distance.ToString() + ",";
                        /* focus on the hit bg region */
                            treeData.nodeInfoList[i].rayDisToCam = hit.distance;
                            treeData.nodeInfoList[i].rayHitUnitName = hit.transform.name;
                            if(treeData.nodeInfoList[i].rayHitUnitName == "CameraHitPlane")
                            {
                                // Each hit is tested as a new minimum and as a new maximum;
                                // with one hit, both are its distance.
                                if (hit.distance < minRayDistance)
                                {
                                    minRayDistance = hit.distance;
                                }
                                if(hit.distance > maxRayDistance)
                                {
                                    maxRayDistance = hit.distance;
                                }
                            }
                    }
                    else
                    {
                        treeData.nodeInfoList[i].rayHitUnitName = "NOT_HIT";

                    }

                    // Distance range covers visible nodes only, so faded values are relative to
                    // what is on screen.
                    float curDistance = (treeVisualData.idVisualNodeDict[curUnitId].transform.position - viewCamera.gameObject.transform.position).magnitude;
                        treeData.nodeInfoList[i].distanceToCam = curDistance;
                        if (curDistance < minDistance)
                        {
                            minDistance = curDistance;
                        }
                        if (curDistance > maxDistance)
                        {
                            maxDistance = curDistance;
                        }
                }
                else
                {
                    treeData.nodeInfoList[i].rayHitUnitName = "UN_SEEN";
                }
            }

            float allLength = maxDistance - minDistance;
            // A frame with no hit on the plane keeps the last average.
            if (minRayDistance <= maxRayDistance)
            {
                avgRayDistance = (maxRayDistance + minRayDistance) / 2;
            }
            for (int i = 0; i < treeData.nodeInfoList.Count; i++)
            {
                int curUnitId = treeData.nodeInfoList[i].id;
                if (treeVisualData.idVisualNodeDict[curUnitId].GetComponent<MetaNode>().frame.GetComponent<Renderer>().isVisible)
                {
                    float curDistance = treeData.nodeInfoList[i].distanceToCam;
                    // Nearest node gets 1, farthest gets baseAlpha; with baseAlpha 0.2, min 10,
                    // max 20, a node at 15 gets 0.6. If all distances are equal, allLength is 0
                    // and every node counts as the nearest.
                    float curAlpha = baseAlpha + (1 - (allLength > 0 ? (curDistance - minDistance) / allLength : 0)) * (1 - baseAlpha);
                    // Blends toward the target instead of jumping; with ratio 0.5, current 1 and
                    // target 0.6 give 0.8.
                    curAlpha = treeVisualData.idVisualNodeDict[curUnitId].GetComponent<TreeNodeAlpha>().curAlphaValue * ratio + curAlpha * (1-ratio);
                    // The node under the mouse is always fully opaque.
                    if(curOnMetaUnit != null && curOnMetaUnit.id == curUnitId)
                    {
                        curAlpha = 1;
                    }
                    /* root full transparent */
                    if(curUnitId != treeData.rootNodeId)
                    { 
                        treeVisualData.idVisualNodeDict[curUnitId].GetComponent<TreeNodeAlpha>().ChgUnitAlpha(curAlpha, curAlpha, curAlpha);
                    }
                }
            }
        }
    }
}
