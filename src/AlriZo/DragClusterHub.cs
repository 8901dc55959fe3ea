/*
 * Moves a clicked unit's cluster children along with it while it is dragged, and relays plane
 * pointer events. Start subscribes five DragObject events on Pool.EventPool. A PLANE_CLICK records
 * each child's offset from the unit, and the clicked plane's parent becomes dragUnitRef. While
 * GlobalData.isOnDragUnit is true, Update puts each child back at the unit's position plus its
 * offset. PLANE_RELEASE clears the flag. All five handlers forward a TZUIEvent of the same name
 * through PostMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using CalreRexFramework;

namespace AlriZo
{
    public class DragClusterHub : BaseHub
    {
        /// <summary>
        /// The unit being dragged. It is always the parent GameObject of the plane that raised the
        /// event.
        /// </summary>
        public GameObject dragUnitRef;

        // Start is called before the first frame update
        void Start()
        {
            Pool.EventPool.OptIn<DragObject>("PLANE_CLICK", ReceiveDragTrigger);
            Pool.EventPool.OptIn<DragObject>("PLANE_RELEASE", PlaneRelease);
            Pool.EventPool.OptIn<DragObject>("PLANE_DRAG_TIP", PlaneDragTip);
            Pool.EventPool.OptIn<DragObject>("PLANE_MOUSE_LEAVE", PlaneMouseLeave);
            Pool.EventPool.OptIn<DragObject>("PLANE_MOUSE_ENTER", PlaneMouseEnter);
        }

        // Update is called once per frame
        void Update()
        {
            if(GlobalData.isOnDragUnit && dragUnitRef != null)
            {
                MetaNode curDragNode = dragUnitRef.GetComponent<MetaNode>();
                // Empty clusters are skipped, so a lone unit costs only the GetComponent call.
                if(curDragNode != null && curDragNode.childClusterDict.Count > 0)
                {
                    foreach(KeyValuePair<int, GameObject> tmpPair in curDragNode.childClusterDict)
                    {
                        GameObject targetNode = tmpPair.Value;
                        if(targetNode != null)
                        {
                            MetaNode targetMetaNode = targetNode.GetComponent<MetaNode>();
                            // A child is moved only if its recorded drag parent is this unit. A
                            // child whose targetDragClusterParent points to another unit is left
                            // alone.
                            if(targetMetaNode.targetDragClusterParent == dragUnitRef)
                            {
                                // Example: a child at (5,0,0) under a unit at (2,0,0) has offset
                                // (3,0,0). When the unit reaches (4,1,0), the child is set to
                                // (7,1,0).
                                targetNode.transform.position = dragUnitRef.transform.position + targetMetaNode.posOffsetClusterDrag;
                            }
                        }
                    }
                }
            }
        }

        void ReceiveDragTrigger(DragObject sp)
        {
            // The DragObject sits on a child plane, so its parent is the unit that moves.
            dragUnitRef = sp.gameObject.transform.parent.gameObject;
            MetaNode curMetaNode = dragUnitRef.GetComponent<MetaNode>();
            if (curMetaNode != null)
            {
                print("node " + curMetaNode.id + " has " + curMetaNode.childClusterDict.Count + "child in cluster");
                if (curMetaNode.childClusterDict.Count > 0)
                {
                    List<int> removeList = new List<int>();
                    foreach(KeyValuePair<int, GameObject> curChildPair in curMetaNode.childClusterDict)
                    {
                        GameObject curChild = curChildPair.Value;
                        // Destroyed children compare equal to null in Unity. Their keys are
                        // collected and removed after the loop, because the dictionary cannot
                        // change during enumeration.
                        if(curChild == null)
                        {
                            removeList.Add(curChildPair.Key);
                            continue;
                        }
                        else
                        {
                            print("child id:"+curChild.GetComponent<MetaNode>().id);
                        }
                        // The offset is taken at click time, and Update keeps it fixed for the
                        // whole drag.
                        curChild.GetComponent<MetaNode>().posOffsetClusterDrag = curChild.transform.position - dragUnitRef.transform.position;
                        curChild.GetComponent<MetaNode>().targetDragClusterParent = dragUnitRef;
                        
                    }
                    for(int i=0; i<removeList.Count; i++) {
                        print("remove key at cluster:" + removeList[i]);
                        curMetaNode.childClusterDict.Remove(removeList[i]);
                    }
                }
            }
            PostMessage(new TZUIEvent("PLANE_CLICK", this, ""));
            // The flag is set last, after every offset is stored, so Update never uses a missing
            // offset.
            GlobalData.isOnDragUnit = true;
        }

        void PlaneRelease(DragObject sp)
        {
            // Clearing the flag stops Update from moving the cluster.
            GlobalData.isOnDragUnit = false;
            dragUnitRef = sp.gameObject.transform.parent.gameObject;
            MetaNode curMetaNode = dragUnitRef.GetComponent<MetaNode>();
            if(curMetaNode != null)
            {
                // Release marks the unit as draggable again.
                curMetaNode.unitCouldDrag = true;
                print("Plane Release:" + curMetaNode.id);
            }
            PostMessage(new TZUIEvent("PLANE_RELEASE", this, ""));
        }

        void PlaneDragTip(DragObject sp)
        {
            // This handler and the two below only relay the event, with an empty payload.
            PostMessage(new TZUIEvent("PLANE_DRAG_TIP", this, ""));
        }

        void PlaneMouseLeave(DragObject sp)
        {
            PostMessage(new TZUIEvent("PLANE_MOUSE_LEAVE", this, ""));
        }

        void PlaneMouseEnter(DragObject sp)
        {
            PostMessage(new TZUIEvent("PLANE_MOUSE_ENTER", this, ""));
        }

    }
}
