/*
 * Stores two node ids, -1 when not given, and can log them.
 */
using UnityEngine;

public class NodePair
{
    public int nodeAId = -1;
    public int nodeBId = -1;

    public NodePair(int idA = -1, int idB = -1)
    {
        nodeAId = idA;
        nodeBId = idB;
    }

    public void PrintOut()
    {
        Debug.Log("Id A:" + nodeAId.ToString() + ", Id B:" + nodeBId.ToString());
    }


}
