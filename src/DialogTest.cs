/*
 * Draws an Open button that shows the system open-file dialog through LocalDialog.GetOpenFileName.
 * The dialog is filtered to .xlsx files and starts in the streaming assets folder, and the chosen
 * path and file name are logged.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
public class DialogTest : MonoBehaviour
{
    private void OnGUI()
    {
        if (GUI.Button(new Rect(10f, 10f, 100f, 50f), "Open"))
        {
            OpenFileName openFileName = new OpenFileName();
            openFileName.structSize = Marshal.SizeOf<OpenFileName>(openFileName);
            openFileName.filter = "Excel文件(*.xlsx)\0*.xlsx";

            // file and fileTitle are preallocated with 256 and 64 characters as buffers for the
            // dialog to fill, and maxFile and maxFileTitle take those lengths.
            openFileName.file = new string(new char[256]);
            openFileName.maxFile = openFileName.file.Length;
            openFileName.fileTitle = new string(new char[64]);
            openFileName.maxFileTitle = openFileName.fileTitle.Length;
            // Forward slashes become backslashes for the Windows dialog.
            openFileName.initialDir = Application.streamingAssetsPath.Replace('/', '\\');//默认路径
            openFileName.title = "窗口标题";
            openFileName.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;
            if (LocalDialog.GetOpenFileName(openFileName))
            {
                Debug.Log(openFileName.file);
                Debug.Log(openFileName.fileTitle);
            }
        }
    }
}
