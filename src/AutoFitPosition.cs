/*
 * Lays out a node card. AutoFitPos clamps a text line count into downLayerLimit..upLayerLimit,
 * then sizes the frame and places the text and optional image by interpolating between range ends
 * according to the clamped text width. It then scales the four action buttons and finally snaps
 * them to their anchor transforms. Awake records the buttons' starting scales so that scaling
 * always multiplies from those originals. ButtonAutoPos has to run after SetScale, because its
 * offsets read each button's current local scale.
 */
using UnityEngine;

public class AutoFitPosition : MonoBehaviour
{
    public GameObject visibleBtn;
    public GameObject addBtn;
    public GameObject editBtn;
    public GameObject delBtn;
    public GameObject linkBtn;
    public GameObject image;
    public GameObject textMesh;
    public Transform visiblePos;
    public Transform addPos;
    public Transform editPos;
    public Transform delPos;
    public Transform linkPos;
    
    /// <summary>
    /// Captured once in Awake. SetScale multiplies these, so repeated calls with the same factor
    /// give the same size instead of compounding.
    /// </summary>
    private Vector3 addOriginalScale;
    private Vector3 editOriginalScale;
    private Vector3 delOriginalScale;
    private Vector3 linkOriginalScale;
    public GameObject targetFrame;
    /// <summary>
    /// Frame Y scale for one text line; each extra line adds stepFrameHeightScale. With the
    /// defaults, 3 lines give 1.89 + 0.92 * 2 = 3.73.
    /// </summary>
    public float baseFrameHeightScale = 1.89f;
    public float stepFrameHeightScale = 0.92f;
    public Vector3 originalImagePos;
    public Vector3 originalTextPos;
    /// <summary>
    /// Button scale for one line; each extra line adds stepAddIconScale, capped at maxIconScale.
    /// With the defaults, 3 lines give 0.5 + 0.2 * 2 = 0.9, and a fourth would give 1.1, which is
    /// capped to 1.0.
    /// </summary>
    public float baseAddIconScale = 0.5f;
    public float stepAddIconScale = 0.2f;
    private float curTargetScale = 1.0f;
    public float maxIconScale = 1.0f;
    /// <summary>
    /// Set by the caller before AutoFitPos. textWidthAdjust clamps it into textWidthRange, and the
    /// clamped value drives every width-based interpolation.
    /// </summary>
    public float curTextWidth;
    public Vector2 textWidthRange;
    /// <summary>
    /// In each range, x is the value used at the narrowest text and y the value at the widest.
    /// </summary>
    public Vector2 textPosRange;
    public Vector2 textPosRangeWithImage;
    public Vector2 frameWidthRangeTextOnly;
    public Vector2 frameWidthRangeImageText;
    public Vector2 imagePosRange;
    public int downLayerLimit = 1;
    public int upLayerLimit = 3;
    /// <summary>
    /// Indexed by numLayer - 1, so it needs at least upLayerLimit entries. The image layout always
    /// reads index upLayerLimit - 1.
    /// </summary>
    public float[] textOffsetYArr;
    
    void Awake()
    {
        addOriginalScale = addBtn.transform.localScale;
        editOriginalScale = editBtn.transform.localScale;
        delOriginalScale = delBtn.transform.localScale;
        linkOriginalScale = linkBtn.transform.localScale;
    }

    /// <summary>
    /// numLayer is the text line count. isHidePreview picks the text-only layout when true and the
    /// image-plus-text layout when false.
    /// </summary>
    public void AutoFitPos(int numLayer = 1, bool isHidePreview = false)
    {
        if (isHidePreview)
        {
            // Hiding turns off both collider and renderer, but showing turns only the renderer
            // back on, so a collider disabled here stays disabled.
            image.GetComponent<MeshCollider>().enabled = false;
            image.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            image.GetComponent<MeshRenderer>().enabled = true;
        }

        // The clamp keeps textOffsetYArr[numLayer - 1] in bounds; zero or negative counts become
        // downLayerLimit.
        if (numLayer < downLayerLimit)
        {
            numLayer = downLayerLimit;
        }
        else if (numLayer >= upLayerLimit)
        {
            numLayer = upLayerLimit;
        }
        float newFrameWidthScale = frameWidthRangeTextOnly.y;
        float newFrameHeightScale = 1.0f;
        float textPosx = 0.0f;

        if (isHidePreview)
        {
            newFrameHeightScale = baseFrameHeightScale + stepFrameHeightScale * (numLayer - 1);
            // Single line: the layout follows the text width. With textWidthRange (1, 3) and
            // curTextWidth 2, useRate is 0.5, so the text x and the frame width each sit halfway
            // along their ranges.
            if ((numLayer - 1) == 0)
            {
                textWidthAdjust();
                float useRate = (curTextWidth - textWidthRange.x) / (textWidthRange.y - textWidthRange.x);
                // x - useRate * (x - y) is the same x-to-y interpolation as the frame width
                // formula, written the other way round.
                textPosx = textPosRange.x - useRate * (textPosRange.x - textPosRange.y);
                textMesh.transform.localPosition = new Vector3(textPosx, textOffsetYArr[numLayer - 1], textMesh.transform.localPosition.z);
                newFrameWidthScale = frameWidthRangeTextOnly.x + useRate * (frameWidthRangeTextOnly.y - frameWidthRangeTextOnly.x);
                SetScale(baseAddIconScale);
            }
            else
            {
                // Multi-line text takes the widest frame and keeps its current x; only the
                // line-dependent y offset changes.
                newFrameWidthScale = frameWidthRangeTextOnly.y;
                textMesh.transform.localPosition = new Vector3(textMesh.transform.localPosition.x, textOffsetYArr[numLayer - 1], textMesh.transform.localPosition.z);
                float iconScale = baseAddIconScale + stepAddIconScale * (numLayer - 1);
                if (iconScale > maxIconScale)
                {
                    iconScale = maxIconScale;
                }
                SetScale(iconScale);
            }
            
        }
        else
        {
            // With an image, the frame height is always the upLayerLimit height, whatever the line
            // count.
            if ((numLayer - 1) == 0)
            { 
                textWidthAdjust();
                float useRate = (curTextWidth - textWidthRange.x) / (textWidthRange.y - textWidthRange.x);
                textPosx = textPosRangeWithImage.x - useRate * (textPosRangeWithImage.x - textPosRangeWithImage.y);
                // Uses the top-layer y offset because this layout is sized for upLayerLimit lines.
                textMesh.transform.localPosition = new Vector3(textPosx, textOffsetYArr[upLayerLimit - 1], textMesh.transform.localPosition.z);
                image.transform.localPosition = new Vector3(imagePosRange.x + useRate * (imagePosRange.y - imagePosRange.x), image.transform.localPosition.y, image.transform.localPosition.z);
                newFrameWidthScale = frameWidthRangeImageText.x + useRate * (frameWidthRangeImageText.y - frameWidthRangeImageText.x);
                newFrameHeightScale = baseFrameHeightScale + stepFrameHeightScale * (upLayerLimit - 1);
            }
            else
            {
                // Multi-line text with an image puts everything at the wide end of each range.
                textPosx = textPosRangeWithImage.y;
                textMesh.transform.localPosition = new Vector3(textPosx, textOffsetYArr[upLayerLimit - 1], textMesh.transform.localPosition.z);
                image.transform.localPosition = new Vector3(imagePosRange.y, image.transform.localPosition.y, image.transform.localPosition.z);
                newFrameWidthScale = frameWidthRangeImageText.y;
                newFrameHeightScale = baseFrameHeightScale + stepFrameHeightScale * (upLayerLimit - 1);
            }
            SetScale(maxIconScale);
        }
        targetFrame.transform.localScale = new Vector3(newFrameWidthScale, newFrameHeightScale, targetFrame.transform.localScale.z);
        // Recentres the frame horizontally on every call, keeping its y and z.
        targetFrame.transform.localPosition = new Vector3(0f, targetFrame.transform.localPosition.y, targetFrame.transform.localPosition.z);
        // Comes last because the button offsets depend on the scales set just above.
        ButtonAutoPos();
    }

    /// <summary>
    /// Clamps curTextWidth in place, so the field keeps the clamped value after the call.
    /// </summary>
    void textWidthAdjust()
    {
        if (curTextWidth < textWidthRange.x)
        {
            curTextWidth = textWidthRange.x;
        }
        else if (curTextWidth > textWidthRange.y)
        {
            curTextWidth = textWidthRange.y;
        }
    }

    private void SetScale(float targetScale)
    {
        curTargetScale = targetScale;
        addBtn.transform.localScale = addOriginalScale * targetScale;
        editBtn.transform.localScale = editOriginalScale * targetScale;
        delBtn.transform.localScale = delOriginalScale * targetScale;
        linkBtn.transform.localScale = linkOriginalScale * targetScale;
    }

    /// <summary>
    /// Moves each button onto its anchor, then shifts it by half its mesh size times its local
    /// scale so that an edge meets the anchor. Add extends right, edit extends upward, and delete
    /// and link extend downward. visibleBtn is not moved here.
    /// </summary>
    private void ButtonAutoPos()
    {
        addBtn.transform.position = addPos.transform.position;
        // Applied in local space after a world placement. A mesh 1 unit wide at local scale 0.9
        // moves 0.45 along local x.
        addBtn.transform.localPosition += new Vector3((addBtn.GetComponent<MeshFilter>().mesh.bounds.size.x / 2.0f) * addBtn.transform.localScale.x, 0.0f, 0.0f);
        editBtn.transform.position = editPos.transform.position + new Vector3(0.0f, (editBtn.GetComponent<MeshFilter>().mesh.bounds.size.y / 2.0f) * editBtn.transform.localScale.y, 0.0f);
        delBtn.transform.position = delPos.transform.position + new Vector3(0.0f, -(delBtn.GetComponent<MeshFilter>().mesh.bounds.size.y / 2.0f) * delBtn.transform.localScale.y, 0.0f);
        linkBtn.transform.position = linkPos.transform.position + new Vector3(0.0f, -(linkBtn.GetComponent<MeshFilter>().mesh.bounds.size.y / 2.0f) * linkBtn.transform.localScale.y, 0.0f);
    }
}
