/*
 * Holds the scene-side state of a tree: the visual node GameObjects as a list and by integer id,
 * curve and window style settings, layer spacing and an offset range. ResetData returns it to an
 * empty tree. It restores the layer values from their defaults and resets the curve settings.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AlriZo
{
    public class TreeVisualData: MonoBehaviour
    {
        public string treeName = "";
        public string treeId = "";
        //树可视化元素的管理
        public List<GameObject> visualNodeList;//可视化节点集合
        public Dictionary<int, GameObject> idVisualNodeDict;//id对应可视化节点的Dict字典
        public CurveConfig curveConfig;//曲线配置数据
        public WindowConfig windowConfig;//窗口配置数据
        public int layerRange;//层直径
        public int layerHeight;//层之间高度设置
        public int defaultLayerRange;
        public int defaultLayerHeight;
        public Vector3 offsetRange;//偏移范围
        public bool isEmpty = true;
        public void ResetData()
        {
            // The collections are not created here, so each is cleared only if something has
            // assigned it.
            if(visualNodeList!=null)visualNodeList.Clear();
            if (idVisualNodeDict != null) idVisualNodeDict.Clear();
            treeName = "";
            treeId = "";
            layerRange = defaultLayerRange;
            layerHeight = defaultLayerHeight;
            // curveConfig must be assigned, since it is reset without a null check.
            curveConfig.ResetData();
            isEmpty = true;
        }
    }

    public class WindowConfig : MonoBehaviour
    {
        public string  bgColor;
        public string  fontColor;
    }


}
