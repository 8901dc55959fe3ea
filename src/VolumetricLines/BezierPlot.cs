/*
 * Draws a quadratic Bezier curve between two endpoints into a VolumetricLineStripBehavior on a
 * clone of a prefab. Init runs DelayInit, either at once or 0.2 seconds later, to create the point
 * buffer and the styled clone. UpdateStyle changes width, colour and curve type. Excute samples
 * the curve and sends the points to the strip, skipping the work when the endpoints and type match
 * the last drawn ones. Clean destroys the clone, and after that Excute does nothing.
 */
using UnityEngine;

namespace VolumetricLines
{
    public class BezierPlot : MonoBehaviour
    {
        public GameObject p0;
        public GameObject p2;

        /// <summary>
        /// Endpoints used when isRefByGameObj is false; they are also the values compared with
        /// preP0V and preP2V to decide whether Excute redraws.
        /// </summary>
        public Vector3 p0V;
        public Vector3 p2V;

        GameObject[] objList;

        int index;


        public bool isRefByGameObj = true;
        /// <summary>
        /// Number of curve segments; Excute writes len + 1 points, from t = 0 to t = 1.
        /// </summary>
        public int len = 120;
        public float tween = 0.05f;


        public GameObject metaCurve;
        GameObject insMetaCurve;

        Vector3[] curveNodeArr;

        public float lineRadius;
        public string lineColor;
        public string curveType;

        public int pId0;
        public int pId1;


        float tick;


        /// <summary>
        /// Last endpoints and curve type drawn by Excute, kept so an identical request can return
        /// early.
        /// </summary>
        public Vector3 preP0V;
        public Vector3 preP2V;
        public string preCurveType;

        public bool keepUpdated;

        // Start is called before the first frame update
        private void Start()
        {

        }

        public void Init(bool bruteAddNew = false) {
            if (bruteAddNew) {
                DelayInit();
            } else {
                // Until DelayInit runs, insMetaCurve is null, so any Excute call made before then
                // returns at once.
                Invoke("DelayInit", 0.2f);
            }
            
        }

        void DelayInit() {
            objList = new GameObject[len + 1];
            curveNodeArr = new Vector3[len + 1];
            insMetaCurve = Instantiate(metaCurve);

            p0V = new Vector3(0, -8000, 0);
            p2V = new Vector3(0, -8000, 0);

            Color rtColor;
            // If lineColor is not a valid HTML colour string, the colour already on the cloned
            // prefab is kept.
            if (ColorUtility.TryParseHtmlString(lineColor, out rtColor))
            {
                insMetaCurve.GetComponent<VolumetricLineStripBehavior>().LineColor = rtColor;
            }

            insMetaCurve.GetComponent<VolumetricLineStripBehavior>().LineWidth = lineRadius;
            index = 0;
        }

        public void UpdateStyle(float inLineWidth, Color inLineColor, string inCurveType)
        {
            insMetaCurve.GetComponent<VolumetricLineStripBehavior>().LineWidth = inLineWidth;
            insMetaCurve.GetComponent<VolumetricLineStripBehavior>().LineColor = inLineColor;

            curveType = inCurveType;
        }

        public void PrintOut() {
            print(len.ToString() + "|" + isRefByGameObj.ToString());
        }

        public void Clean() {
            if (insMetaCurve)
            {
                Destroy(insMetaCurve);
                insMetaCurve = null;
            }
        }

        public void Excute() {
            if (insMetaCurve == null)
                return;

            // Stays false when this call draws nothing, so after each call it tells whether the
            // curve was rebuilt.
            keepUpdated = false;
            if (preP0V == p0V && preP2V == p2V && preCurveType == curveType)
                return;

            Vector3 p0Path = p0V;
            Vector3 p1Path = Vector3.zero;
            Vector3 p2Path = p2V;

            if (isRefByGameObj)
            {
                p0Path = p0.transform.position;
                p2Path = p2.transform.position;
            }

            // Control point: near keeps p0's height, far takes p2's height, both at the horizontal
            // midpoint; any other type uses the plain midpoint, which makes the curve a straight
            // segment. Example: p0 (0,0,0) and p2 (4,6,2) with near give p1 (2,0,1), and at t =
            // 0.5 the point is 0.25·p0 + 0.5·p1 + 0.25·p2 = (2,1.5,1).
            if (curveType == "near")
            {
                p1Path = new Vector3((p0Path.x + p2Path.x) / 2, p0Path.y, (p0Path.z + p2Path.z) / 2);
            }
            else if (curveType == "far")
            {
                p1Path = new Vector3((p0Path.x + p2Path.x) / 2, p2Path.y, (p0Path.z + p2Path.z) / 2);
            }
            else
            {
                p1Path = (p0Path + p2Path) / 2;
            }



            preP0V = p0V;
            preP2V = p2V;
            preCurveType = curveType;


            keepUpdated = true;


            for (int i = 0; i <= len; i++)
            {
                float t = (float)i / len;
                Vector3 B = (1 - t) * (1 - t) * p0Path + 2 * t * (1 - t) * p1Path + t * t * p2Path;


                curveNodeArr[i] = B;
            }



            insMetaCurve.GetComponent<VolumetricLineStripBehavior>().UpdateLineVertices(curveNodeArr);

            if (!insMetaCurve.GetComponent<VolumetricLineStripBehavior>().curveInited) {
                insMetaCurve.GetComponent<VolumetricLineStripBehavior>().curveInited = true;
            }
        }

    }
    

    



}
