/*
 * Turns every tree visual node toward the camera, throttled by tick and tween so the work runs at
 * most once per tween seconds instead of every frame.
 */
using UnityEngine;
using CalreRexFramework;

namespace AlriZo
{
    public class CameraFacingHub : BaseHub
    {
        public TreeVisualData treeVisualData;

        public float tween = 0.1f;
        public float tick = 0;

        // Update is called once per frame
        void Update()
        {
            // With tween 0.1, a pass at time 5.00 moves tick to 5.10, so frames before then return
            // early.
            if(Time.time > tick)
            {
                tick = Time.time + tween;
            }
            else
            {
                return;
            }
            if(treeVisualData != null)
            {
                for(int i=0; i<treeVisualData.visualNodeList.Count; i++)
                {
                    if(treeVisualData.visualNodeList[i] != null)
                    {
                        // Each non-null node must carry a CameraFacingBillboard, or GetComponent
                        // returns null and this call throws.
                        treeVisualData.visualNodeList[i].GetComponent<CameraFacingBillboard>().RotationAlign();
                    }
                }
            }
        }
    }
}
