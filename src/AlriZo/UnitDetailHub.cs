/*
 * Listens for PreviewIcon events through EventPool. On PLANE_VIEW_DETAIL it stores the icon's node
 * id in curClickId and then posts VIEW_DETAIL.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using CalreRexFramework;
using Pool;


namespace AlriZo 
{ 
    public class UnitDetailHub : BaseHub
    {
        public TreeData treeData;
        public int curClickId;

        void Start()
        {  
            EventPool.OptIn<PreviewIcon>("PLANE_VIEW_DETAIL", PlaneViewDetail);

            EventPool.OptIn<PreviewIcon>("PLANE_MOUSE_OVER_PREVIEW", PlaneMouseOver);
        }


        private void PlaneViewDetail(PreviewIcon previewIcon)
        {
            // Set before posting, so handlers of VIEW_DETAIL see the new id.
            this.curClickId = previewIcon.metaNode.id;
            PostMessage(new TZUIEvent("VIEW_DETAIL", this, ""));
        }


        private void PlaneMouseOver(PreviewIcon previewIcon) {
        }

    }
}
