/*
 * Holds a node's id, tree and link data, and drives its card layout. CalSize measures the
 * TextMeshPro text and passes its width and rounded height to AutoFitPosition as a line count.
 * During that call the billboard is disabled and the rotation is reduced to yaw only, so the
 * world-space button placement happens with the node upright. Both are restored afterwards.
 * OpenIcons and CloseIcons toggle all icon buttons together.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;


// Icon One
// (Visible)

// Icon Two
// (Add Child)
//
// Icon Three
// (Edit)
//
// Icon Four
// (Del)
//
// Icon Five
// (Create Link)

public class MetaNode : MonoBehaviour
{
    public int id = -1;
    public int parent_id = -1;
    public bool isRootNode = false;
    public Dictionary<int, GameObject> childDict;
    public Dictionary<int, GameObject> anchorDict;
    public Dictionary<int, GameObject> curveDict;

    public Dictionary<int, GameObject> childClusterDict;
    public List<int> linkedNodeIdList;
    public GameObject frame;
    public GameObject img;
    public TextMeshPro tm;

    public float parentBaseArc = 0.0f;
    public int layerIndex = 0;
    public string boundInfo = "";
    public string extraInfo = "";
    public bool unitCouldDrag = true;
    public Vector3 posOffsetClusterDrag = Vector3.zero;
    public GameObject targetDragClusterParent;
    public string nodeType;


    public GameObject[] iconArr;
    public Transform linkFrame;
    public bool isHidePreview = false;
    public GameObject linkedIcon;
    public GameObject delIcon;
    
    
    Vector3 curRotate;
    
    void Awake()
    {
        childDict = new Dictionary<int, GameObject>();
        anchorDict = new Dictionary<int, GameObject>();
        curveDict = new Dictionary<int, GameObject>();
        childClusterDict = new Dictionary<int, GameObject>();
        layerIndex = 0;
    }

    public void UpdateInfo(string info)
    {
        tm.text = "";
        tm.text = info;
    }

    public void DelayCalSize()
    {
        CalSize();
    }

    void CalSize()
    {
        gameObject.GetComponent<CameraFacingBillboard>().enabled = false;
        curRotate = gameObject.transform.eulerAngles;
        // Keeps only the Y angle and zeroes X and Z while the layout runs.
        gameObject.transform.eulerAngles = new Vector3(0f, transform.rotation.eulerAngles.y, 0f);
        // Subtracts 0.05 from the measured width before AutoFitPosition clamps it.
        gameObject.GetComponent<AutoFitPosition>().curTextWidth = tm.preferredWidth - 0.05f;
        // Preferred height becomes the line count: 2.3 gives 2, and an exact 2.5 becomes 2.495,
        // which rounds to 2.
        int numLayer = (int)Mathf.Round(tm.preferredHeight - 0.005f);
        gameObject.GetComponent<AutoFitPosition>().AutoFitPos(numLayer, isHidePreview);
        // Restores the saved angles and re-enables the billboard, undoing the first two steps.
        gameObject.transform.eulerAngles = curRotate;
        gameObject.GetComponent<CameraFacingBillboard>().enabled = true;
    }

    public void CameraFaceConfig(Transform inTransform)
    {
        gameObject.GetComponent<CameraFacingBillboard>().ConfigArgu(inTransform);
    }

    private void delayEnable()
    {
    }

    public void OpenIcons()
    {
        // Only the first icon's state is checked; if it is already active, the others are left as
        // they are even if they differ.
        if (iconArr[0].activeSelf)
        {
            return;
        }
        for (int i = 0; i < iconArr.Length; i++)
        {
            iconArr[i].SetActive(true);
        }
    }

    public void CloseIcons()
    {
        if (!iconArr[0].activeSelf)
        {
            return;
        }
        for (int i = 0; i < iconArr.Length; i++)
        {
            iconArr[i].SetActive(false);
        }
    }
}
