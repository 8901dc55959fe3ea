/*
 * At Awake, picks one of two camera objects by runtime platform. Android and iPhone enable
 * mobileCamera, while the Windows editor, Windows player and macOS player enable standCamera. Any
 * other platform, such as the macOS editor, leaves both as they were in the scene.
 */
using UnityEngine;

public class PlatformChoose : MonoBehaviour
{
    public GameObject mobileCamera;
    public GameObject standCamera;
    void Awake()
    {       
        DifferentCamera();
    }
    public void DifferentCamera()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            print("移动平台");
            mobileCamera.SetActive(true);
            standCamera.SetActive(false);
        }
        else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            print("固定平台");
            mobileCamera.SetActive(false);
            standCamera.SetActive(true);
        }
    }



}
