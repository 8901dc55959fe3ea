/*
 * Routes picture upload, webpage title and image fetch, and version-check messages between the
 * node edit panel, UploadHub, DownloadHub and VersionDataHub. Most branches cast the sender with
 * "as" to the hub type that sends that message, then pass its fields to the receiving hub. Closing
 * or switching the panel, or creating a node, stops pending transfers.
 */
using CalreRexFramework;
using AlriZo;
using AlriZo.External;
using UnityEngine;

namespace AlriZo{
    public class WebReqCtrl : MonoBehaviour
    {
        public void ReceiveMessage(BaseEvent inMessage,BaseManager sender,CoreController leader){
            if(inMessage.msgName=="UPLOAD_PICTURE_TRIGGER"){
                // If the sender is not a NodeEditCreateHub, the cast yields null.
                var tempEvent=(sender as NodeEditCreateHub);
                leader.uploadHub.UploadPictureTrigger(tempEvent.openPath,tempEvent.imgPlane,tempEvent.uploadImage);
            }
            else if(inMessage.msgName=="OPEN_PICTURE_TRIGGER"){
                var tempEvent=(sender as NodeEditCreateHub);
                leader.uploadHub.OpenPictureTrigger(tempEvent.localImagePath,tempEvent.openPath,tempEvent.nodeTypeDropdown.captionText.text,tempEvent.originScale,tempEvent.imgPlane);
            }
            else if(inMessage.msgName=="CLOSE_PANEL_TRIGGER"||
               inMessage.msgName=="SWITCH_EDIT_CREATE_PANEL"||
               inMessage.msgName=="CREATE_NODE"){
                // Stops uploads and all download coroutines when the edit panel closes or
                // switches, or a node is created.
                leader.uploadHub.StopAll();
                leader.downloadHub.StopAllCoroutines();
            }
            else if(inMessage.msgName=="UPLOAD_PICTURE_MORE_BTYE"){
                var tempEvent=(sender as UploadHub);
                leader.nodeEditCreateHub.UploadPictureMoreBtye(tempEvent.nullValueTipText);
            }
            else if(inMessage.msgName=="UPLOADING_TRIGGER"){
                leader.nodeEditCreateHub.UploadingTrigger();
            }
            else if(inMessage.msgName=="UPLOAD_PICTURE_FAILURE"){
                leader.nodeEditCreateHub.UploadPictureFailure();
            }
            else if(inMessage.msgName=="UPLOAD_PICTURE_SUCCESS"){
                var tempEvent=(sender as UploadHub);
                leader.nodeEditCreateHub.UploadPictureSuccess(tempEvent.imagePath);
            }
            else if(inMessage.msgName=="OPEN_PICTURE_SUCCESS"){
                var tempEvent=(sender as UploadHub);
                leader.nodeEditCreateHub.OpenPictureSuccess(tempEvent.imgPlane);
            }
            else if(inMessage.msgName=="GET_TITLE_IMAGE_TRIGGER"){
                var tempEvent=(sender as WebpageCreateHub);
                leader.downloadHub.GetTitleAndImageTrigger(tempEvent.jsonURL);
            }
            else if(inMessage.msgName=="SET_TITLE_IMAGE_TRIGGER"){
                var tempEvent=(sender as DownloadHub);
                leader.nodeEditCreateHub.webpageCreateHub.SetTitleAndPicturePath(tempEvent.webpageTitle,tempEvent.webpagePicturePath);
                // DownloadHub is reinitialised only after its title and picture path are passed to
                // the webpage panel.
                leader.downloadHub.Init();
            }
            else if(inMessage.msgName=="GET_IMAGE_FAILURE"){
                leader.nodeEditCreateHub.webpageCreateHub.ExtractFailure();
                leader.nodeEditCreateHub.imageCreateHub.loadingAnima.SetActive(false);
            }
            else if(inMessage.msgName=="GET_VERSION_DATA_OVER"){
                var tempEvent=(sender as DownloadHub);
                // The version is always compared. The download tip and default language are set
                // only when a language hub is present.
                leader.versionDataHub.CompareData(tempEvent.versionID,tempEvent.versionName);
                if(leader.multiLanguageHub!=null){
                    leader.multiLanguageHub.SetDownloadTip(tempEvent.downloadLink,tempEvent.downloadTipText);
                    leader.multiLanguageHub.SetDefaultLanguage();
                }
            }
            else if(inMessage.msgName=="UPDATE_TIP_TRIGGER"){
                // Without a language hub, the first entry of downloadHub.downloadLink is opened.
                if(leader.multiLanguageHub != null){
                    leader.versionDataHub.OpenDownloadPage(leader.multiLanguageHub.GetDownloadURL());
                }
                else{
                    leader.versionDataHub.OpenDownloadPage(leader.downloadHub.downloadLink[0]);
                }
            }
        }
    }
}
