using UnityEngine;
using UnityEngine.UI;

public class LedTrigger : MonoBehaviour
{
    public int index;
    // Start is called before the first frame update
    void Start()
    {
        // The listener reads index when the click happens, not at Start, so later changes to index
        // are what get logged.
        GetComponent<Button>().onClick.AddListener(delegate
        {
            buttonTrigger(index);
        });
    }

    void buttonTrigger(int idx)
    {
        Debug.Log("index :  " + idx);

    }
}
