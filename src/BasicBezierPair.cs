/*
 * Holds references to two nodes, an anchor node and a curve; Start and Update are empty, so it
 * only carries these fields.
 */
using VolumetricLines;
using UnityEngine;

public class BasicBezierPair : MonoBehaviour
{
    public GameObject nodeA;
    public GameObject nodeB;
    public GameObject metaCurveAnchorNode;
    public GameObject metaCurve;
    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
