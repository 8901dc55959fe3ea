/*
 * Shows or hides every object in iconArr together, looping each time without checking the current
 * state.
 */
using UnityEngine;

public class PanelIconMag : MonoBehaviour
{
    public GameObject[] iconArr;

    public void OpenAll()
    {
        for (int i = 0; i < iconArr.Length; i++)
        {
            iconArr[i].SetActive(true);
        }
    }

    public void CloseAll()
    {
        for (int i = 0; i < iconArr.Length; i++)
        {
            iconArr[i].SetActive(false);
        }
    }
}
