/*
 * Turns clicks on the list screen's upload, previous-page, next-page and search controls into
 * named events posted through the BaseHub messaging. The fetching, paging and searching are left
 * to whatever handles those events. Start wires every handler once and clears the status text.
 */
using CalreRexFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AllItemHub : BaseHub
{
    public GameObject upBtn;
    public Text pointTxt;
    public Transform parent;
    public Image hideImage;
    public Button prePageButton;
    public Button nextPageButton;

    public InputField searchInputField;
    public Button searchButton;
    
    // Start is called before the first frame update
    void Start()
    {
        pointTxt.text = "";
        // upBtn is wired through EventTriggerListener on a plain GameObject rather than a Button,
        // so its handler receives the clicked object.
        EventTriggerListener.Get(upBtn).onClick = upClick;
        prePageButton.onClick.AddListener(prePageButtonOnClick);
        nextPageButton.onClick.AddListener(nextPageButtonOnClick);
        searchButton.onClick.AddListener(searchButtonClick);
    }

   
    void upClick(GameObject go)
    {
        PostMessage(new BaseEvent("GET_ALL_ITEMS_BUTTON", this));
    }
    void prePageButtonOnClick()
    {
        PostMessage(new BaseEvent("PRE_PAGE_BUTTON", this));
    }
    void nextPageButtonOnClick()
    {
        PostMessage(new BaseEvent("NEXT_PAGE_BUTTON", this));
    }
    void searchButtonClick()
    {
        PostMessage(new BaseEvent("GET_SEARCH_BUTTON", this));
    }
}
