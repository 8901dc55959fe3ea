/*
 * Offers two static helpers. One fills an OpenFileName block and shows the native Windows
 * open-file dialog through LocalDialog, returning the chosen path or an empty string when nothing
 * is picked. The other hashes text to a lowercase hex MD5 string.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;


public class FileHandle
{
    //查找文件
    public static string GetFilePathByOpenDialog(string pType) //pType --文件的后缀名
    {
        //窗口参数
        OpenFileName ofn = new OpenFileName();
        // structSize must hold the marshalled size of the block, or the native dialog call rejects
        // it.
        ofn.structSize = Marshal.SizeOf(ofn);

        ofn.filter = "文件类型(*." + pType + ")\0*." + pType;
        // These preallocated buffers are where the dialog writes its results, and maxFile and
        // maxFileTitle tell it how many characters each can take.
        ofn.file = new string(new char[256]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.initialDir = Application.streamingAssetsPath.Replace('/', '\\');
        ofn.title = "窗口标题";
        ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;//OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR

        //选择文件
        if (LocalDialog.GetOpenFileName(ofn))
        {
            return ofn.file;
        }
        return "";
    }
    //主要的加密方法--MD5加密(不可逆)
    public static string GetMD5(string msg)
    {
        MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider();
        byte[] bs = Encoding.UTF8.GetBytes(msg);
        byte[] hashBytes = md5Hash.ComputeHash(bs, 0, bs.Length);
        md5Hash.Clear();
        //拼接MD5加密后的数据
        string md5Str = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two hex digits. For example 0x0A converts to "a" and pads to "0a",
            // so 16 hash bytes give 32 characters and the PadLeft below changes nothing.
            md5Str = md5Str + Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        md5Str = md5Str.PadLeft(32, '0');
        return md5Str;
    }


}
