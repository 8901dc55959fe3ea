using System;

/// <summary>
/// The Data of the server's answer to a tree upload: the new item's id and title.
/// </summary>
[Serializable]
public class NewResultInfo
{
    public int id;
    public string title;
}
