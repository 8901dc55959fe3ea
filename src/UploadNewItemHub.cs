/*
 * Holds the upload form's widgets and posts a named event for each of the file, picture and upload
 * buttons. The hub itself reads none of the title, toggle or text fields, leaving that to whatever
 * handles the events.
 */
using UnityEngine;
using CalreRexFramework;
using UnityEngine.UI;
using UnityEngine.Networking;

//制作作品上传

public class UploadNewItemHub : BaseHub
{

    public InputField titleInputField;
    public Toggle openToggle;
    public Text josnText;
    public Button fileButton;
    public Button picButton;
    public Button upLoadButton;

    void Start()
    {
        // Listeners are added in Start, so each button raises its event once per click provided
        // Start runs once.
        fileButton.onClick.AddListener(fileButtonOnClick);
        picButton.onClick.AddListener(picButtonOnClick);
        upLoadButton.onClick.AddListener(upLoadButtonOnClick);
    }

    public void fileButtonOnClick()
    {

        PostMessage(new BaseEvent("FILE_BUTTON_ONCLICK", this));
    }
    public void picButtonOnClick()
    {

        PostMessage(new BaseEvent("PIC_BUTTON_ONCLICK", this));
    }
    public void upLoadButtonOnClick()
    {

        PostMessage(new BaseEvent("UPLOAD_BUTTON_ONCLICK", this));
    }
}
