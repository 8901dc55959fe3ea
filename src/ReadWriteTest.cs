/*
 * Holds two Text fields, debugText and realTimeText, and declares SerialEvent, whose constant
 * RECV_DATA equals its own name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadWriteTest : MonoBehaviour
{
    public Text debugText;
    public Text realTimeText;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void WriteData(string inData)
    {
    }
    void delayWrite()
    {
    }
    void delayWrite2()
    {
    }

    void Update()
    {

    }
}





public class SerialEvent
{
    public const string RECV_DATA = "RECV_DATA";

}
