/*
 * Draws one preview curve from the mouse pointer to the "down" anchor of node curLinkNodeId while
 * isOnObj is true. When the preview is not shown, it is parked far below the scene at y = -10000.
 */
using UnityEngine;
using CalreRexFramework;
using Pool;
using VolumetricLines;

namespace AlriZo
{
    /* draw help curve */
    public class HelpCurveHub : BaseHub
    {
        public CurveConfig curveConfig;
        public BezierPlot tipBezier;
        public TreeVisualData treeVisualData;
        public bool isOnObj = false;
        public int curLinkNodeId;
        /* z offset to move the anchor pos forward */
        public float clickMouseZOffset;

        // Start is called before the first frame update
        void Start()
        {
            Invoke("DelayInit", 2);
        }

        /// <summary>
        /// Runs two seconds after Start. The plot takes its style from CurveConfig and is parked at
        /// once.
        /// </summary>
        void DelayInit()
        {
            tipBezier = this.gameObject.AddComponent<BezierPlot>();
            tipBezier.lineRadius = curveConfig.lineRadius;
            tipBezier.lineColor = curveConfig.lineColor;
            tipBezier.curveType = curveConfig.curveType;
            tipBezier.len = curveConfig.curveNodeLen;
            tipBezier.metaCurve = curveConfig.metaCurve;
            tipBezier.Init(true);
            tipBezier.isRefByGameObj = false;
            BezierReset();
        }

        public void UpdateStyle(float inLineWidth, Color inLineColor, string inCurveType)
        {
            if (tipBezier != null)
            {
                tipBezier.UpdateStyle(inLineWidth, inLineColor, inCurveType);
            }
        }

        void Update()
        {
            // 2.5 seconds falls after DelayInit's two-second delay. Before then, or when isOnObj
            // is false, the curve is only parked.
            if (Time.time < 2.5f || !isOnObj)
            {
                if(tipBezier != null)
                {
                    // Parked end points sit at -10000, below -9999, so BezierReset runs once when
                    // the preview ends rather than every frame.
                    if(tipBezier.p0V.y > -9999f || tipBezier.p2V.y > -9999)
                    {
                        BezierReset();
                    }
                }
                return;
            }
            // curLinkNodeId must be a key in idVisualNodeDict, or the indexer throws.
            MetaNode curNode = treeVisualData.idVisualNodeDict[curLinkNodeId].GetComponent<MetaNode>();
            tipBezier.p2V = curNode.frame.GetComponent<AlignTheEdge>().getAnchorPos("down");
            
            Vector3 tmpMousePos = Input.mousePosition;
            // ScreenToWorldPoint reads z as the distance from the camera, so clickMouseZOffset
            // sets how deep the mouse end lies.
            tmpMousePos.z += clickMouseZOffset;
            tipBezier.p0V = Camera.main.ScreenToWorldPoint(tmpMousePos);

            tipBezier.Excute();
        }
        void BezierReset()
        {
            tipBezier.p0V = new Vector3(0, -10000, 0);
            tipBezier.p2V = new Vector3(0, -10000, 0);
            tipBezier.Excute();
        }
    }
}
