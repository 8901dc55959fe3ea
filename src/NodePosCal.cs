/*
 * Classifies where point B lies relative to point A as one of the direction names that
 * AlignTheEdge.getAnchorPos accepts. It works either by angle or by layer index.
 */
using UnityEngine;

public class NodePosCal : MonoBehaviour
{
    public static string DirectionCheck(Vector3 pointA, Vector3 pointB)
    {
        float deltaY;
        float deltaX;
        float r;
        deltaY = pointB.y - pointA.y;
        deltaX = pointB.x - pointA.x;
        // Atan2 gives the angle from A to B in radians, between -π and π; B directly below A gives
        // -π/2, hence down. In tree style any angle from 0 upward, including B straight to the
        // right, counts as up.
        r = Mathf.Atan2(deltaY, deltaX);
        string direction = "";
        if (StyleConfig.IS_TREE_STYLE)
        {
            if (r >= 0)
            {
                direction = "up";
            }
            else if (r < 0)
            {
                direction = "down";
            }
        }
        else
        {
            // Exactly 45° counts as right; exactly ±135° matches no branch, so the empty string is
            // returned.
            if (r >= -45f * Mathf.Deg2Rad && r <= 45f * Mathf.Deg2Rad)
            {
                direction = "right";
            }
            else if (r > 45f * Mathf.Deg2Rad && r < 135f * Mathf.Deg2Rad)
            {
                direction = "up";
            }
            else if (r > 135f * Mathf.Deg2Rad || r < -135f * Mathf.Deg2Rad)
            {
                direction = "left";
            }
            else if (r > -135f * Mathf.Deg2Rad && r < 45f * Mathf.Deg2Rad)
            {
                direction = "down";
            }
        }
        return direction;
    }

    public static string DirectionCheckByLayer(MetaNode a, MetaNode b)
    {
        // Equal layers count as up.
        if (b.layerIndex >= a.layerIndex)
        {
            return "up";
        }
        return "down";
    }
}
