// The tree editor scene (the part a Unity scene file plays): the camera, the shared data objects,
// the controllers and hubs with their inspector values, the node and curve prefabs and the UI.
// Art (textures, sprites, materials, the music clip) is blank placeholders.
using System.Collections.Generic;
using AlriZo;
using AlriZo.External;
using Lean.Gui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using VolumetricLines;
using ZenFulcrum.EmbeddedBrowser;
using static ZenTree.Host.SceneParts;

namespace ZenTree.Host
{
    /// <summary>
    /// Builds the whole tree editor scene in code in one Build call. It makes the data objects, the
    /// camera, the prefabs and the UI tree, then creates every hub and controller and fills their
    /// fields with the objects made earlier. The small builders at the end do the repeated object
    /// creation. CreateText, CreateField and TmpField also record what they make in two static
    /// lists, which Build reads back to colour the create/edit panel.
    /// </summary>
    public static class TreeScene
    {
        // The three UI themes, nine "#RRGGBBAA" colours each: panel, title, text box, text box
        // text, button, button text, scrollbar, scrollbar background, line.
        const string ThemeWhite = "#FFFFFFFF,#222222FF,#F0F0F0FF,#222222FF,#3A7BD5FF,#FFFFFFFF,#BBBBBBFF,#EEEEEEFF,#3A7BD5FF";
        /// <summary>
        /// Uses the same nine-slot layout as ThemeWhite. The three theme constants reach StyleHub
        /// in the same order as the theme dropdown lists its options: White, Drak Blue, Black.
        /// </summary>
        const string ThemeDrakBlue = "#1B2A41FF,#E0E6F0FF,#26384FFF,#E0E6F0FF,#4F8CC9FF,#FFFFFFFF,#4F8CC9FF,#1B2A41FF,#8FB8E8FF";
        /// <summary>
        /// Only ThemeWhite is applied while building, by splitting it into UIConfigData. This
        /// constant and ThemeDrakBlue are only handed to StyleHub as whole strings.
        /// </summary>
        const string ThemeBlack = "#111111FF,#EEEEEEFF,#222222FF,#EEEEEEFF,#444444FF,#FFFFFFFF,#666666FF,#111111FF,#CCCCCCFF";

        /// <summary>
        /// Collects each Text made by CreateText, the text component of each CreateField field, and
        /// the label inside each TmpField. UIConfigHub can then recolour the create/edit panel's
        /// text as one array. The list is static, so it outlives a single Build call, and nothing
        /// here empties it.
        /// </summary>
        static readonly List<Text> createTexts = new List<Text>();
        /// <summary>
        /// Holds the background Images of the create/edit panel's text boxes: the Image of each
        /// CreateField field and the Image that TmpField adds. Both static lists are copied to
        /// arrays near the end of Build, so a box or text made after that copy is not in the theme
        /// arrays.
        /// </summary>
        static readonly List<Image> createBoxes = new List<Image>();

        /// <summary>
        /// A few steps must stay in order. The data objects come first because later sections read
        /// their values: camera distance, slider ranges and first-language strings. All panels are
        /// built before the hubs, because the hubs receive those objects and the static lists are
        /// only complete then. CoreController must exist before the five helpers are given it as
        /// curLeader.
        /// </summary>
        public static void Build()
        {
            // ---- shared data: one object each ----
            GameObject data = new GameObject("Data");
            // All shared data components sit on the single Data object, so this scene has one
            // instance of each type. Every hub below that needs a data type is handed that same
            // instance.
            TreeData treeData = data.AddComponent<TreeData>();
            TreeUsersNodeData usersData = data.AddComponent<TreeUsersNodeData>();
            CurveConfig curveConfig = data.AddComponent<CurveConfig>();
            // The chained assignment gives the current value and its default the same start, here
            // 0.1. The same pattern sets the colour, curve type, curve node count, layer range and
            // height, and the camera distance and offset below.
            curveConfig.lineRadius = curveConfig.defaultLineRadius = 0.1f;
            // "#3A7BD5FF" is the same string ThemeWhite uses in slot 4 (button) and slot 8 (line),
            // so the starting line colour matches the white theme.
            curveConfig.lineColor = curveConfig.defaultLineColor = "#3A7BD5FF";
            // The arc-type dropdown built later takes its options from UIName constants, not from
            // this literal. The two only agree if one of those constants equals "far".
            curveConfig.curveType = curveConfig.defaultCurveType = "far";
            // The starting count of 20 lies inside the 4–120 range of the curve slider built for
            // the style panel.
            curveConfig.curveNodeLen = curveConfig.defaultCurveNodeLen = 20;
            WindowConfig windowConfig = data.AddComponent<WindowConfig>();
            // These two colours are ThemeWhite slots 0 and 1 (panel and title), so the window
            // starts in the white theme's colours.
            windowConfig.bgColor = "#FFFFFFFF";
            windowConfig.fontColor = "#222222FF";
            // TreeVisualData keeps references to curveConfig and windowConfig. Any hub that is
            // given treeVisualData can therefore reach those two as well.
            TreeVisualData treeVisualData = data.AddComponent<TreeVisualData>();
            treeVisualData.curveConfig = curveConfig;
            treeVisualData.windowConfig = windowConfig;
            // The layer range starts at 8 and the height at 4. The style sliders for these two run
            // 2–30 and 1–20.
            treeVisualData.layerRange = treeVisualData.defaultLayerRange = 8;
            treeVisualData.layerHeight = treeVisualData.defaultLayerHeight = 4;
            treeVisualData.offsetRange = new Vector3(1f, 1f, 1f);
            // StatusData bundles the four status components. Each one is added to the Data object
            // and also stored in a StatusData field, so GameUIHub, NavigationHub and
            // CoreController share the same four.
            StatusData statusData = data.AddComponent<StatusData>();
            statusData.uiStatus = data.AddComponent<UIStatus>();
            statusData.unitStatus = data.AddComponent<UnitStatus>();
            statusData.cameraStatus = data.AddComponent<CameraStatus>();
            statusData.cursorStatus = data.AddComponent<CursorStatus>();
            CameraConfig cameraConfig = data.AddComponent<CameraConfig>();
            // Distance 30 and OffsetY 3 are used twice more below: the orbit target is placed at
            // height 3, and CameraRotate gets 30 as its averageDistance.
            cameraConfig.Distance = cameraConfig.CurDistance = 30f;
            cameraConfig.OffsetY = cameraConfig.CurOffsetY = 3f;
            UIConfig uiConfig = data.AddComponent<UIConfig>();
            // loadForbidTime reaches CoreController through the uiConfig field. Nothing else in
            // this scene reads it.
            uiConfig.loadForbidTime = 2f;
            UIConfigData uiConfigData = data.AddComponent<UIConfigData>();
            // Splitting on commas gives nine strings, indexed 0–8. Slots 0–7 are copied into
            // UIConfigData below. Slot 8, the line colour, has no field there; the whole array,
            // slot 8 included, is later passed to StyleHub.themeColor.
            string[] white = ThemeWhite.Split(',');
            uiConfigData.bGPanelColor = white[0];
            uiConfigData.titleColor = white[1];
            uiConfigData.textBoxBGColor = white[2];
            uiConfigData.textBoxTextColor = white[3];
            // buttoonBGColor is the field name as UIConfigData declares it. Slot 4 is the button
            // background colour.
            uiConfigData.buttoonBGColor = white[4];
            uiConfigData.buttonTextColor = white[5];
            uiConfigData.scrollbarColor = white[6];
            uiConfigData.scrollbarBGColor = white[7];
            SkyboxData skyboxData = data.AddComponent<SkyboxData>();
            FileData fileData = data.AddComponent<FileData>();
            NowLanguage nowLanguage = data.AddComponent<NowLanguage>();
            // One ServiceData instance is shared by WebpageCreateHub, UploadHub and DownloadHub.
            // Changing servicePath or serviceID here affects all three.
            ServiceData serviceData = data.AddComponent<ServiceData>();
            serviceData.servicePath = "http://203.0.113.10/do/uploadImg";
            serviceData.serviceID = 1;
            VersionData versionData = data.AddComponent<VersionData>();
            // versionId 1 and xmlPath are read through versionData by DownloadHub and
            // VersionDataHub.
            versionData.versionId = 1f;
            versionData.xmlPath = "http://203.0.113.10/version.xml";
            StylePanelData stylePanelData = data.AddComponent<StylePanelData>();
            // Each Vector2 stores a range as (min, max). Sld turns x into the slider's minValue
            // and y into its maxValue.
            stylePanelData.defaultLineRadiusRange = new Vector2(0.01f, 1f);
            stylePanelData.defaultLayerRangeRange = new Vector2(2f, 30f);
            stylePanelData.defaultLayerHeightRange = new Vector2(1f, 20f);
            SpecialSiteData specialSiteData = data.AddComponent<SpecialSiteData>();
            // Handed to DetailPanelHub as specialSiteData. The entries are bare site names, not
            // full links.
            specialSiteData.specialSiteArr = new[] { "youtube.com", "vimeo.com" };
            TitleText titleText = data.AddComponent<TitleText>();
            // Has two entries to match the two languages of downloadTipText on the next line.
            titleText.downloadPageLink = new[] { "", "" };
            // Index 0 is English and index 1 is Chinese. Every "[0]" lookup on TitleText and
            // ToolTipLanguage below takes the first entry, so all labels and tooltips start in the
            // first language.
            titleText.downloadTipText = new[] { "A new version is available", "有新版本可以下载" };
            ToolTipLanguage toolTipLanguage = data.AddComponent<ToolTipLanguage>();

            // ---- camera, the point it turns around, the plane the nodes' rays toward the camera hit ----
            GameObject camTarget = new GameObject("CameraTarget");
            // Places the orbit target at (0, 3, 0), using OffsetY. It is created before the camera
            // because CameraRotate and CameraHub both need its transform.
            camTarget.transform.position = new Vector3(0f, cameraConfig.OffsetY, 0f);
            GameObject mainCamera = MainCamera();
            CameraRotate cameraRotate = mainCamera.AddComponent<CameraRotate>();
            cameraRotate.target = camTarget.transform;
            cameraRotate.averageDistance = cameraConfig.Distance;
            // SetParent with false keeps the zero local position, so the box sits at the camera's
            // origin and moves with the camera. The box is 60 wide, 40 high and only 0.1 deep.
            GameObject hitPlane = new GameObject(UnitName.CameraHitPlane);
            hitPlane.transform.SetParent(mainCamera.transform, false);
            hitPlane.AddComponent<BoxCollider>().size = new Vector3(60f, 40f, 0.1f);
            GameObject music = new GameObject("BackgroundMusic");
            AudioSource bgm = music.AddComponent<AudioSource>();
            bgm.playOnAwake = false;
            // AudioClip.Create with 44100 samples, one channel, 44100 Hz and no streaming gives a
            // clip of 44100 / 44100 = 1 second. Since playOnAwake is off, nothing plays until
            // AudioHub, which receives this source, starts it.
            bgm.clip = AudioClip.Create("bgm", 44100, 1, 44100, false);

            // ---- prefabs ----
            GameObject curvePrefab = new GameObject("MetaCurve");
            // The curve prefab is stored in curveConfig.metaCurve and goes through
            // EngineLoop.MarkPrefab, like the node prefab.
            curvePrefab.AddComponent<VolumetricLineStripBehavior>();
            EngineLoop.MarkPrefab(curvePrefab);
            curveConfig.metaCurve = curvePrefab;
            // Builds the node via the NodePrefab method below. TreeGenHub receives it as
            // metaPlane.
            GameObject nodePrefab = NodePrefab();

            // ---- UI ----
            GameObject canvas = UI("Canvas", null);
            GameObject startUI = UI("StartUI", canvas.transform);
            Button startButton = Btn("StartButton", startUI.transform, "START");
            GameObject gameUI = UI("GameUI", canvas.transform);
            // endUI and debugUI are passed false, like the panels commented as saved hidden. UIHub
            // still gets all four screens, but its uiArr lists only start, game and end.
            GameObject endUI = UI("EndUI", canvas.transform, false);
            GameObject debugUI = UI("DebugUI", canvas.transform, false);

            // navigation bar
            GameObject nav = UI("NavigationBar", gameUI.transform);
            // The navigation buttons are built with null text. Each gets its own behaviour
            // component. The open and save buttons are also handed to FileSaveAndLoadHub.
            Button openFileButton = Btn(UIName.OpenFileButton, nav.transform, null);
            openFileButton.gameObject.AddComponent<OpenFileButton>();
            Button saveFileButton = Btn(UIName.SaveFileButton, nav.transform, null);
            saveFileButton.gameObject.AddComponent<SaveFileButton>();
            Button audioButton = Btn(UIName.BackgroundMusicButton, nav.transform, null);
            audioButton.gameObject.AddComponent<BackgroundMusicButton>();
            Image audioIcon = audioButton.GetComponent<Image>();
            // The audio button starts on the mute sprite, which matches the music not playing on
            // awake. NavigationHub gets both sprites and the Image so it can switch between them.
            Sprite audioPlayIcon = Spr(3, 3), audioMuteIcon = Spr(2, 2);
            audioIcon.sprite = audioMuteIcon;
            Button styleButton = Btn(UIName.StyleButton, nav.transform, null);
            styleButton.gameObject.AddComponent<StyleButton>();
            Button upArrowButton = Btn(UIName.UpArrowButton, nav.transform, null);
            upArrowButton.gameObject.AddComponent<UpArrowButton>();
            Button downArrowButton = Btn(UIName.DownArrowButton, nav.transform, null);
            downArrowButton.gameObject.AddComponent<DownArrowButton>();
            Button resetButton = Btn(UIName.ResetButton, nav.transform, null);
            resetButton.gameObject.AddComponent<ResetButton>();
            // Keeps the tooltip component so MultiLanguageHub can later change its text as
            // resetButton.
            LeanTooltipData resetTip = Tip(resetButton, toolTipLanguage.resetButtonText[0]);
            // The about button is the one navigation button with a text label. LabelOf later hands
            // that label to MultiLanguageHub.
            Button aboutButton = Btn("AboutButton", nav.transform, titleText.aboutButtonText[0]);
            Button exitButton = Btn("ExitButton", nav.transform, null);
            Button languageButton = Btn("LanguageButton", nav.transform, null);
            // The language button starts on sprite 0. The whole two-sprite array goes to
            // NavigationHub as languageIcon.
            Sprite[] languageIcons = { Spr(4, 4), Spr(5, 5) };
            languageButton.GetComponent<Image>().sprite = languageIcons[0];

            // tree bar: load by id, save by name, clean
            GameObject treeBar = UI("TreeBar", gameUI.transform);
            // The tree bar fields and buttons are wired below into GameUIHub as loadTreeIdText,
            // loadButton, saveFileText, saveButton and removeAllButton.
            InputField loadTreeField = Field("LoadTreeField", treeBar.transform);
            Button loadTreeButton = Btn("LoadTreeButton", treeBar.transform, "LOAD");
            InputField saveTreeField = Field("SaveTreeField", treeBar.transform);
            Button saveTreeButton = Btn("SaveTreeButton", treeBar.transform, "SAVE");
            Button cleanTreeButton = Btn("CleanTreeButton", treeBar.transform, "CLEAN");

            // A hidden banner that is also clickable through its Button. VersionDataHub gets the
            // banner, and its Label child goes to MultiLanguageHub as downloadTip.
            GameObject updateTip = UI("UpdateTip", gameUI.transform, false);
            updateTip.AddComponent<Image>();
            updateTip.AddComponent<Button>();
            Text downloadTip = Label("Label", updateTip.transform, "");
            // The object stays active but its Image starts disabled. CameraEffectsHub receives
            // this Image as effectImg.
            Image effectImg = UI("CameraEffect", gameUI.transform).AddComponent<Image>();
            effectImg.enabled = false;
            // The tooltip panel starts hidden. TooltipHub gets both the panel and its text.
            GameObject tipPanel = UI("TipPanel", gameUI.transform, false);
            tipPanel.AddComponent<Image>();
            Text tipText = Label("TipText", tipPanel.transform, "");

            // create / edit panel
            GameObject createPanel = UI("CreateEditPanel", gameUI.transform);
            // The panel background goes to UIConfigHub as the single entry of createEditPanelBG.
            Image createBG = createPanel.AddComponent<Image>();
            // The trigger is given the node-type dropdown. The style panel gets its own trigger
            // later, given the arc-type dropdown instead.
            CreateEditPanelTrigger createTrigger = createPanel.AddComponent<CreateEditPanelTrigger>();
            // Both titles go through CreateText. They land in createTexts and also in
            // UIConfigHub's title array and MultiLanguageHub's title fields.
            Text createPanelTitle = CreateText("CreatePanelTitle", createPanel.transform, titleText.createPanelTitleText[0]);
            Text editPanelTitle = CreateText("EditPanelTitle", createPanel.transform, titleText.editPanelTitleText[0]);
            // The option order sets each type's index: Article 0, Image 1, Webpage 2, Video 3. The
            // sub-panels below are built in the order article, image, video, webpage, so the
            // dropdown index and the child order differ from index 2 on.
            Dropdown nodeTypeDropdown = Drop("NodeTypeDropdown", createPanel.transform, "Article", "Image", "Webpage", "Video");
            createTrigger.dropdown = nodeTypeDropdown;
            Button closePanelButton = Btn("ClosePanelButton", createPanel.transform, null);
            Button createButton = Btn("CreateButton", createPanel.transform, titleText.createButtonText[0]);
            Button editButton = Btn("EditButton", createPanel.transform, titleText.editButtonText[0]);
            // Starts empty and is registered for the panel's text colour. NodeEditCreateHub
            // receives it as nullValueTip.
            Text nullValueTip = CreateText("NullValueTip", createPanel.transform, "");
            // A hidden RawImage directly under the panel. It is handed to NodeEditCreateHub as
            // uploadImage.
            RawImage uploadImage = UI("UploadImage", createPanel.transform, false).AddComponent<RawImage>();

            GameObject articlePanel = UI("ArticlePanel", createPanel.transform);
            Text articleTitleLabel;
            // Only the label is kept here, through the out parameter. The four title labels reach
            // MultiLanguageHub.inputTitle in the order article, image, video, webpage.
            TmpField("ArticleTitle", articlePanel.transform, TagName.TITLE, titleText.inputTitleText[0], out articleTitleLabel);
            Text inputContent;
            // This label becomes MultiLanguageHub.inputContent. The field itself is found again
            // later by its "ArticleContent" name.
            TmpField("ArticleContent", articlePanel.transform, TagName.CONTENT, titleText.inputContentText[0], out inputContent);
            // Bar builds the scrollbar hidden. Its Image is also themed as
            // createEditPanelScrollbar.
            Scrollbar articleInputScrollbar = Bar("ArticleScrollbar", articlePanel.transform);
            // This toggle goes both to ArticleCreateHub and to NodeEditCreateHub.viewableToggle.
            // The image panel's toggle goes only to ImageCreateHub.
            Toggle articleViewable = Tog("ArticleViewable", articlePanel.transform);
            Text articleAsTag = CreateText("Label", articleViewable.transform, titleText.asTagText[0]);

            GameObject imagePanel = UI("ImagePanel", createPanel.transform);
            Text imageTitleLabel;
            TmpField("ImageTitle", imagePanel.transform, TagName.TITLE, titleText.inputTitleText[0], out imageTitleLabel);
            // Tagged IMAGE_LINK. ImageCreateHub receives it as picturePathText.
            InputField picturePath = CreateField("ImagePath", imagePanel.transform, TagName.IMAGE_LINK);
            // The path label sits inside the field and is registered by CreateText. It also
            // becomes MultiLanguageHub.inputPath.
            Text inputPath = CreateText("Label", picturePath.transform, titleText.inputPathText[0]);
            Button loadPictureButton = Btn("ImageLoadButton", imagePanel.transform, null);
            Button uploadImageButton = Btn("ImageUploadButton", imagePanel.transform, null);
            RawImage pictureImage = UI("ImagePicture", imagePanel.transform).AddComponent<RawImage>();
            // The loading object starts hidden. ImageCreateHub gets it as loadingAnima.
            GameObject imageLoading = UI("ImageLoading", imagePanel.transform, false);
            Toggle imageViewable = Tog("ImageViewable", imagePanel.transform);
            Text imageAsTag = CreateText("Label", imageViewable.transform, titleText.asTagText[0]);

            GameObject videoPanel = UI("VideoPanel", createPanel.transform);
            Text videoTitleLabel;
            TmpField("VideoTitle", videoPanel.transform, TagName.TITLE, titleText.inputTitleText[0], out videoTitleLabel);
            // The video path uses the URL tag, the same tag given to the detail page's picture and
            // video objects.
            InputField videoPath = CreateField("VideoPath", videoPanel.transform, TagName.URL);
            // The return value is dropped, but CreateText has already added the label to
            // createTexts. It is themed, even though MultiLanguageHub never receives it.
            CreateText("Label", videoPath.transform, titleText.inputPathText[0]);
            Button loadVideoButton = Btn("VideoLoadButton", videoPanel.transform, null);
            RawImage videoImage = UI("VideoImage", videoPanel.transform).AddComponent<RawImage>();
            // A scale of 1.6 by 0.9 keeps a 16:9 shape. The web page preview below uses the same
            // scale.
            videoImage.transform.localScale = new Vector3(1.6f, 0.9f, 1f);

            GameObject webpagePanel = UI("WebpagePanel", createPanel.transform);
            Text webpageTitleLabel;
            // This is the one TmpField whose returned field is kept. WebpageCreateHub gets it as
            // webpageTitleText.
            TMP_InputField webpageTitle = TmpField("WebpageTitle", webpagePanel.transform, TagName.TITLE, titleText.inputTitleText[0], out webpageTitleLabel);
            InputField webpageURL = CreateField("WebpageURL", webpagePanel.transform, TagName.URL);
            Text inputURL = CreateText("Label", webpageURL.transform, titleText.inputURLText[0]);
            // Tagged IMAGE_LINK, the same tag as the image panel's path field.
            InputField webpagePicture = CreateField("WebpagePicture", webpagePanel.transform, TagName.IMAGE_LINK);
            Text inputPreview = CreateText("Label", webpagePicture.transform, titleText.inputPreviewText[0]);
            Button webpagePictureButton = Btn("WebpagePictureButton", webpagePanel.transform, null);
            Button webpageUploadButton = Btn("WebpageUploadButton", webpagePanel.transform, null);
            // The extract button's background, label and tooltip are collected later for the theme
            // arrays and MultiLanguageHub.
            Button extractButton = Btn("ExtractButton", webpagePanel.transform, titleText.extractButtonText[0]);
            RawImage pagePreview = UI("WebpagePreview", webpagePanel.transform).AddComponent<RawImage>();
            pagePreview.transform.localScale = new Vector3(1.6f, 0.9f, 1f);
            GameObject webpageLoading = UI("WebpageLoading", webpagePanel.transform, false);

            // style panel (saved hidden)
            GameObject stylePanel = UI("StylePanel", gameUI.transform, false);
            // The style panel's background is a RawImage, unlike the create/edit panel's Image.
            // UIConfigHub receives it as styleBG.
            RawImage styleBG = stylePanel.AddComponent<RawImage>();
            CreateEditPanelTrigger styleTrigger = stylePanel.AddComponent<CreateEditPanelTrigger>();
            Text styleTitle = Label("StyleTitle", stylePanel.transform, "STYLE");
            // Sld leaves each slider at its range minimum: layer range 2, height 1, line radius
            // 0.01, curve 4. These are not the data values set above (8, 4, 0.1 and 20).
            Slider layerRangeSlider = Sld("LayerRangeSlider", stylePanel.transform, stylePanelData.defaultLayerRangeRange, titleText.layerRangeText[0]);
            Slider layerHeightSlider = Sld("LayerHeightSlider", stylePanel.transform, stylePanelData.defaultLayerHeightRange, titleText.layerHeightText[0]);
            Slider lineRadiusSlider = Sld("LineRadiusSlider", stylePanel.transform, stylePanelData.defaultLineRadiusRange, titleText.lineRadiusText[0]);
            // The title "Curve" is a literal, not a TitleText entry. MultiLanguageHub has no field
            // for it, so it stays the same in both languages.
            Slider curveNodeSlider = Sld("CurveNodeSlider", stylePanel.transform, new Vector2(4f, 120f), "Curve");
            Dropdown arcTypeDropdown = Drop("ArcTypeDropdown", stylePanel.transform, UIName.CURVE_FIRST_TYPE, UIName.CURVE_SECOND_TYPE, UIName.CURVE_THIRD_TYPE);
            Text arcTypeLabel = Label("Title", arcTypeDropdown.transform, titleText.arcTypeText[0]);
            styleTrigger.dropdown = arcTypeDropdown;
            // "Drak Blue" is the option text as written. The three options line up with
            // themeWhite, themeDrakBlue and themeBlack given to StyleHub.
            Dropdown themeDropdown = Drop("ThemeDropdown", stylePanel.transform, "White", "Drak Blue", "Black");
            Text themeLabel = Label("Title", themeDropdown.transform, titleText.themeText[0]);
            // Built with Field, not CreateField, so it is not in the create/edit lists. It is
            // themed through styleTextBoxBG and styleTextBoxText instead.
            InputField lineColorField = Field("LineColorField", stylePanel.transform);
            Text lineColorLabel = Label("Title", lineColorField.transform, titleText.lineColorText[0]);
            Image showColorImage = UI("ShowColorImage", stylePanel.transform).AddComponent<Image>();
            Button chooseColorButton = Btn("ChooseColorButton", stylePanel.transform, null);
            LeanTooltipData colorPanelTip = Tip(chooseColorButton, toolTipLanguage.colorPanelButtonText[0]);
            // The colour picker panel starts hidden. StyleHub gets it as colorPanel, along with
            // the button that opens it.
            GameObject colorPanel = UI("ColorPanel", stylePanel.transform, false);
            colorPanel.AddComponent<FlexibleColorPicker>();
            Button styleCloseButton = Btn("StyleCloseButton", stylePanel.transform, null);
            Text skyboxTitle = Label("SkyTitle", stylePanel.transform, titleText.skyboxTitleText[0]);

            // detail pages (saved hidden)
            GameObject detailPages = UI("DetailPages", gameUI.transform, false);
            GameObject detailArticle = UI("DetailArticle", detailPages.transform);
            RawImage detailArticleBG = detailArticle.AddComponent<RawImage>();
            TextMeshProUGUI detailArticleTitle = Tmp("DetailArticleTitle", detailArticle.transform, TagName.TITLE);
            GameObject detailContent = UI("DetailArticleContent", detailArticle.transform);
            detailContent.tag = TagName.CONTENT;
            // A bare TMP_InputField on the content object, with no child text objects made for it
            // here.
            detailContent.AddComponent<TMP_InputField>();
            Scrollbar detailScrollbar = Bar("DetailArticleScrollbar", detailArticle.transform);
            Button detailArticleClose = Btn("DetailArticleClose", detailArticle.transform, null);
            GameObject detailImage = UI("DetailImage", detailPages.transform);
            RawImage detailImageBG = detailImage.AddComponent<RawImage>();
            TextMeshProUGUI detailImageTitle = Tmp("DetailImageTitle", detailImage.transform, TagName.TITLE);
            GameObject detailPictureObj = UI("DetailPicture", detailImage.transform);
            detailPictureObj.tag = TagName.URL;
            RawImage detailPicture = detailPictureObj.AddComponent<RawImage>();
            // The image page's loading object starts hidden. It becomes
            // DetailPanelHub.imagePanelLoading.
            GameObject detailImageLoading = UI("DetailImageLoading", detailImage.transform, false);
            Button detailImageClose = Btn("DetailImageClose", detailImage.transform, null);
            GameObject detailVideo = UI("DetailVideo", detailPages.transform);
            RawImage detailVideoBG = detailVideo.AddComponent<RawImage>();
            // The player sits on the video page itself, with playOnAwake off. DetailPanelHub
            // receives it together with the play button image and the two play and stop sprites.
            VideoPlayer videoPlayer = detailVideo.AddComponent<VideoPlayer>();
            videoPlayer.playOnAwake = false;
            TextMeshProUGUI detailVideoTitle = Tmp("DetailVideoTitle", detailVideo.transform, TagName.TITLE);
            GameObject detailVideoObj = UI("DetailVideoImage", detailVideo.transform);
            detailVideoObj.tag = TagName.URL;
            RawImage videoRawImage = detailVideoObj.AddComponent<RawImage>();
            detailVideoObj.AddComponent<VideoPlayerEvent>();
            Image videoPlayButton = UI("VideoPlayButton", detailVideo.transform).AddComponent<Image>();
            // A null title means Sld adds no "Title" child. Calling Title() on this slider would
            // therefore throw, and only the style sliders are passed to Title().
            Slider videoSlider = Sld("VideoSlider", detailVideo.transform, new Vector2(0f, 1f), null);
            Button detailVideoClose = Btn("DetailVideoClose", detailVideo.transform, null);
            // The web page panel sits beside the detail pages: OpenBrowserPanel shows it on its own.
            GameObject browserPanel = UI("BrowserPanel", gameUI.transform);
            // The browser panel is built active. DetailPanelHub gets the panel, its loading
            // object, the Browser and its close button.
            Browser browser = UI("Browser", browserPanel.transform).AddComponent<Browser>();
            GameObject browserLoading = UI("BrowserLoading", browserPanel.transform, false);
            Button closeBrowserButton = Btn("CloseBrowserButton", browserPanel.transform, null);

            // about and exit panels (their hubs hide them at start)
            GameObject aboutPanel = UI("AboutPanel", gameUI.transform);
            Image aboutBG = aboutPanel.AddComponent<Image>();
            Button aboutCloseButton = Btn("AboutCloseButton", aboutPanel.transform, null);
            // The English content starts active and the Chinese content inactive. The pair reaches
            // MultiLanguageHub.aboutPanelContent in that order.
            GameObject aboutEN = UI("AboutContentEN", aboutPanel.transform);
            Text aboutTextEN = Label("Text", aboutEN.transform, "A knowledge tree: nodes of articles, images, videos and web pages.");
            GameObject aboutCN = UI("AboutContentCN", aboutPanel.transform, false);
            Text aboutTextCN = Label("Text", aboutCN.transform, "知识树：由文章、图片、视频和网页节点组成。");
            Text aboutLink = Label("AboutLink", aboutPanel.transform, titleText.ixroNorPageLinkText[0]);
            GameObject exitPanel = UI("ExitPanel", gameUI.transform);
            Image exitBG = exitPanel.AddComponent<Image>();
            Text exitTip = Label("ExitTip", exitPanel.transform, titleText.exitPanelTipText[0]);
            Button quitButton = Btn("QuitButton", exitPanel.transform, "QUIT");
            Button returnButton = Btn("ReturnButton", exitPanel.transform, "RETURN");

            // end screen (never reached by the editor's status flow) and debug tools
            Button printButton = Btn("PrintButton", endUI.transform, null);
            GameObject cameraEndUI = UI("CameraEndUI", endUI.transform);
            Button cameraReturnButton = Btn("CameraReturnButton", cameraEndUI.transform, null);
            GameObject shareInterface = UI("ShareInterface", endUI.transform);
            GameObject officialAccount = UI("OfficialAccount", shareInterface.transform);
            GameObject videoEndUI = UI("VideoEndUI", endUI.transform);
            Button videoReturnButton = Btn("VideoReturnButton", videoEndUI.transform, null);
            // GameUIHub gets different types from these fields. For delete-node and connect it
            // gets the field's displayed Text through textComponent; for delete-link it gets the
            // InputField itself.
            InputField delNodeField = Field("DelNodeField", debugUI.transform);
            Button delNodeButton = Btn("DelNodeButton", debugUI.transform, "DEL");
            InputField delRelField = Field("DelRelField", debugUI.transform);
            Button delRelButton = Btn("DelRelButton", debugUI.transform, "DEL LINK");
            InputField connectField1 = Field("ConnectField1", debugUI.transform);
            InputField connectField2 = Field("ConnectField2", debugUI.transform);
            Button connectButton = Btn("ConnectButton", debugUI.transform, "CONNECT");
            Text debugText = Label("DebugText", debugUI.transform, "");

            // ---- hubs ----
            GameObject hubs = new GameObject("Hubs");
            // All hubs share the single Hubs object.
            UIHub uiHub = hubs.AddComponent<UIHub>();
            uiHub.startUI = startUI;
            uiHub.gameUI = gameUI;
            uiHub.endUI = endUI;
            uiHub.debugUI = debugUI;
            uiHub.uiArr = new[] { startUI, gameUI, endUI };
            hubs.AddComponent<StartUIHub>().startButton = startButton;
            EndUIHub endUIHub = hubs.AddComponent<EndUIHub>();
            endUIHub.printButton = printButton;
            endUIHub.Camera_returnButton = cameraReturnButton;
            endUIHub.cameraUI = cameraEndUI;
            endUIHub.shareInterface = shareInterface;
            endUIHub.gongzhonghao = officialAccount;
            endUIHub.Vedio_returnButton = videoReturnButton;
            endUIHub.vedioUI = videoEndUI;
            // Neither hub has fields set here. NetworkHub is later passed to EndController and
            // EnvironmentHub to StartController.
            NetworkHub networkHub = hubs.AddComponent<NetworkHub>();
            EnvironmentHub environmentHub = hubs.AddComponent<EnvironmentHub>();
            // ConfigHub, AnalyticsHub and KeyBoardHub are added with no fields set and no
            // reference kept anywhere in Build.
            hubs.AddComponent<ConfigHub>();
            hubs.AddComponent<AnalyticsHub>();
            hubs.AddComponent<KeyBoardHub>();

            GameUIHub gameUIHub = hubs.AddComponent<GameUIHub>();
            gameUIHub.delButton = delNodeButton;
            gameUIHub.delId = delNodeField.textComponent;
            gameUIHub.delRelButton = delRelButton;
            gameUIHub.delRelId = delRelField;
            gameUIHub.connectButton = connectButton;
            gameUIHub.connectId1 = connectField1.textComponent;
            gameUIHub.connectId2 = connectField2.textComponent;
            gameUIHub.saveButton = saveTreeButton;
            gameUIHub.saveFileText = saveTreeField;
            gameUIHub.createButton = createButton;
            gameUIHub.loadButton = loadTreeButton;
            gameUIHub.loadTreeIdText = loadTreeField;
            gameUIHub.removeAllButton = cleanTreeButton;
            gameUIHub.resetButton = resetButton;
            gameUIHub.statusData = statusData;

            TreeGenHub treeGenHub = hubs.AddComponent<TreeGenHub>();
            // The node prefab is handed over under the field name metaPlane. The camera transform
            // becomes rotationTarget.
            treeGenHub.metaPlane = nodePrefab;
            treeGenHub.treeData = treeData;
            treeGenHub.usersData = usersData;
            treeGenHub.treeVisualData = treeVisualData;
            treeGenHub.uiConfigData = uiConfigData;
            treeGenHub.rotationTarget = mainCamera.transform;
            CurveGenHub curveGenHub = hubs.AddComponent<CurveGenHub>();
            curveGenHub.treeData = treeData;
            curveGenHub.treeVisualData = treeVisualData;
            curveGenHub.curveConfig = curveConfig;
            // A single debug Text is shared by CurveGenHub, NodeLODViewHub, TZTreeParserHub,
            // MouseHub, CoreUIAssistant and CoreController.
            curveGenHub.debugText = debugText;
            NodeLODViewHub nodeLODViewHub = hubs.AddComponent<NodeLODViewHub>();
            nodeLODViewHub.treeData = treeData;
            nodeLODViewHub.treeVisualData = treeVisualData;
            nodeLODViewHub.debugText = debugText;
            CamMoveHub camMoveHub = hubs.AddComponent<CamMoveHub>();
            camMoveHub.camRotate = cameraRotate;
            DragClusterHub dragClusterHub = hubs.AddComponent<DragClusterHub>();
            CameraFacingHub cameraFacingHub = hubs.AddComponent<CameraFacingHub>();
            cameraFacingHub.treeVisualData = treeVisualData;
            // The save and parse hubs share the same tree, visual, skybox, UI theme and camera
            // data objects. The parser also gets usersData, windowConfig and the debug text.
            TZTreeSaveHub treeSaveHub = hubs.AddComponent<TZTreeSaveHub>();
            treeSaveHub.treeData = treeData;
            treeSaveHub.treeVisualData = treeVisualData;
            treeSaveHub.skyBoxData = skyboxData;
            treeSaveHub.uiConfigData = uiConfigData;
            treeSaveHub.cameraConfig = cameraConfig;
            TZTreeParserHub parserHub = hubs.AddComponent<TZTreeParserHub>();
            parserHub.treeData = treeData;
            parserHub.usersData = usersData;
            parserHub.treeVisualData = treeVisualData;
            parserHub.skyboxData = skyboxData;
            parserHub.uiConfigData = uiConfigData;
            parserHub.cameraConfig = cameraConfig;
            parserHub.windowConfig = windowConfig;
            parserHub.debugText = debugText;
            UnitDetailHub unitDetailHub = hubs.AddComponent<UnitDetailHub>();
            // The detail, link, add, edit and delete hubs each get only the shared TreeData.
            unitDetailHub.treeData = treeData;
            UnitLinkHub unitLinkHub = hubs.AddComponent<UnitLinkHub>();
            unitLinkHub.treeData = treeData;
            UnitAddHub unitAddHub = hubs.AddComponent<UnitAddHub>();
            unitAddHub.treeData = treeData;
            UnitEditHub unitEditHub = hubs.AddComponent<UnitEditHub>();
            unitEditHub.treeData = treeData;
            UnitDelHub unitDelHub = hubs.AddComponent<UnitDelHub>();
            unitDelHub.treeData = treeData;
            OutlineHub outlineHub = hubs.AddComponent<OutlineHub>();
            CursorHub cursorHub = hubs.AddComponent<CursorHub>();
            // Six separate 8×8 textures, one for each cursor state field.
            cursorHub.onPanelTexture = Tex(8, 8);
            cursorHub.onDragTexture = Tex(8, 8);
            cursorHub.onImgTexture = Tex(8, 8);
            cursorHub.onClickTexture = Tex(8, 8);
            cursorHub.onCouldPreview = Tex(8, 8);
            cursorHub.onForbidPreview = Tex(8, 8);
            HelpCurveHub helpCurveHub = hubs.AddComponent<HelpCurveHub>();
            helpCurveHub.curveConfig = curveConfig;
            helpCurveHub.treeVisualData = treeVisualData;
            DataHub dataHub = hubs.AddComponent<DataHub>();
            MouseHub mouseHub = hubs.AddComponent<MouseHub>();
            mouseHub.debugText = debugText;
            CameraHub cameraHub = hubs.AddComponent<CameraHub>();
            cameraHub.cameraRotate = cameraRotate;
            // CameraHub is given the orbit target's transform as originalCamArgu, beside the
            // camera object, its CameraRotate and the camera config.
            cameraHub.originalCamArgu = camTarget.transform;
            cameraHub.cameraConfig = cameraConfig;
            cameraHub.mainCamera = mainCamera;
            CameraEffectsHub cameraEffectsHub = hubs.AddComponent<CameraEffectsHub>();
            cameraEffectsHub.effectImg = effectImg;
            AudioHub audioHub = hubs.AddComponent<AudioHub>();
            audioHub.BGM = bgm;

            NavigationHub navigationHub = hubs.AddComponent<NavigationHub>();
            navigationHub.audioButton = audioButton;
            navigationHub.AudioIcon = audioIcon;
            navigationHub.AudioPlayIcon = audioPlayIcon;
            navigationHub.AudioMuteIcon = audioMuteIcon;
            navigationHub.styleButton = styleButton;
            navigationHub.upArrowButton = upArrowButton;
            navigationHub.downArrowButton = downArrowButton;
            navigationHub.aboutButton = aboutButton;
            navigationHub.exitButton = exitButton;
            navigationHub.languageButton = languageButton;
            navigationHub.languageButtonIcon = languageButton.GetComponent<Image>();
            navigationHub.languageIcon = languageIcons;
            navigationHub.statusData = statusData;
            navigationHub.nowLang = nowLanguage;

            // NodeEditCreateHub's fields are filled only after the four type hubs exist, because
            // it holds references to each of them.
            NodeEditCreateHub nodeEditCreateHub = hubs.AddComponent<NodeEditCreateHub>();
            NodeEditCreateHubAssistant createAssistant = hubs.AddComponent<NodeEditCreateHubAssistant>();
            ArticleCreateHub articleCreateHub = hubs.AddComponent<ArticleCreateHub>();
            articleCreateHub.articlePanel = articlePanel;
            articleCreateHub.articleInputScrollbar = articleInputScrollbar;
            // Looks the article field up by the child name TmpField gave it. Renaming that child
            // makes Find return null and the GetComponent call throw.
            articleCreateHub.articleInputField = articlePanel.transform.Find("ArticleContent").GetComponent<TMP_InputField>();
            articleCreateHub.viewableToggle = articleViewable;
            // Each panel keeps its tip 40 units above its create button: article at -200 and -160,
            // image and video at -220 and -180, web page at -240 and -200.
            articleCreateHub.createButtonPos = new Vector2(0f, -200f);
            articleCreateHub.tipTextPos = new Vector2(0f, -160f);
            ImageCreateHub imageCreateHub = hubs.AddComponent<ImageCreateHub>();
            imageCreateHub.loadpictureButton = loadPictureButton;
            imageCreateHub.uploadImageButton = uploadImageButton;
            imageCreateHub.pictureImage = pictureImage;
            imageCreateHub.picturePathText = picturePath;
            imageCreateHub.viewableToggle = imageViewable;
            imageCreateHub.loadingAnima = imageLoading;
            imageCreateHub.imagePanel = imagePanel;
            imageCreateHub.createButtonPos = new Vector2(0f, -220f);
            imageCreateHub.tipTextPos = new Vector2(0f, -180f);
            VideoCreateHub videoCreateHub = hubs.AddComponent<VideoCreateHub>();
            videoCreateHub.loadVideoButton = loadVideoButton;
            videoCreateHub.videoPathText = videoPath;
            videoCreateHub.videoImage = videoImage;
            videoCreateHub.videoPanel = videoPanel;
            videoCreateHub.createButtonPos = new Vector2(0f, -220f);
            videoCreateHub.tipTextPos = new Vector2(0f, -180f);
            WebpageCreateHub webpageCreateHub = hubs.AddComponent<WebpageCreateHub>();
            webpageCreateHub.webpagePictureButton = webpagePictureButton;
            webpageCreateHub.webpageUploadImageButton = webpageUploadButton;
            webpageCreateHub.extractButton = extractButton;
            webpageCreateHub.pagePreviewImage = pagePreview;
            webpageCreateHub.webpageTitleText = webpageTitle;
            webpageCreateHub.webpagePicturePathText = webpagePicture;
            webpageCreateHub.webpageURLPathText = webpageURL;
            webpageCreateHub.loadingAnima = webpageLoading;
            webpageCreateHub.webpagePanel = webpagePanel;
            webpageCreateHub.createButtonPos = new Vector2(0f, -240f);
            webpageCreateHub.tipTextPos = new Vector2(0f, -200f);
            webpageCreateHub.serviceData = serviceData;
            nodeEditCreateHub.nodeTypeDropdown = nodeTypeDropdown;
            nodeEditCreateHub.createPanelTitle = createPanelTitle;
            nodeEditCreateHub.editPanelTitle = editPanelTitle;
            nodeEditCreateHub.closePanelButton = closePanelButton;
            nodeEditCreateHub.uploadImage = uploadImage;
            nodeEditCreateHub.createInterface = createPanel;
            nodeEditCreateHub.createButton = createButton;
            nodeEditCreateHub.editButton = editButton;
            nodeEditCreateHub.nodeEditCreateHubAssistant = createAssistant;
            nodeEditCreateHub.articleCreateHub = articleCreateHub;
            nodeEditCreateHub.videoCreateHub = videoCreateHub;
            nodeEditCreateHub.webpageCreateHub = webpageCreateHub;
            nodeEditCreateHub.imageCreateHub = imageCreateHub;
            // Only the article panel's toggle goes here. The image panel's toggle is set on
            // ImageCreateHub alone.
            nodeEditCreateHub.viewableToggle = articleViewable;
            nodeEditCreateHub.nullValueTip = nullValueTip;

            StyleHub styleHub = hubs.AddComponent<StyleHub>();
            styleHub.treeVisualData = treeVisualData;
            styleHub.stylePanelData = stylePanelData;
            styleHub.stylePanel = stylePanel;
            styleHub.colorPanel = colorPanel;
            styleHub.closeButton = styleCloseButton;
            styleHub.chooseColorButton = chooseColorButton;
            styleHub.layerRangeSlider = layerRangeSlider;
            styleHub.layerHeightSlider = layerHeightSlider;
            styleHub.lineRadiusSlider = lineRadiusSlider;
            styleHub.curveNodeSlider = curveNodeSlider;
            styleHub.arcTypeDropdown = arcTypeDropdown;
            styleHub.themeDropdown = themeDropdown;
            styleHub.lineColorInputField = lineColorField;
            styleHub.showColorImage = showColorImage;
            styleHub.themeWhite = ThemeWhite;
            styleHub.themeDrakBlue = ThemeDrakBlue;
            styleHub.themeBlack = ThemeBlack;
            // The array split from ThemeWhite is passed as the current theme colours, all nine
            // slots included.
            styleHub.themeColor = white;

            DetailPanelHub detailPanelHub = hubs.AddComponent<DetailPanelHub>();
            detailPanelHub.specialSiteData = specialSiteData;
            detailPanelHub.detailPages = detailPages;
            detailPanelHub.articlePanel = detailArticle;
            detailPanelHub.imagePanel = detailImage;
            detailPanelHub.videoPanel = detailVideo;
            detailPanelHub.imagePanelLoading = detailImageLoading;
            detailPanelHub.videoPlayer = videoPlayer;
            detailPanelHub.videoPlayerButtonImage = videoPlayButton;
            // The play and stop sprites come from 6×6 and 7×7 textures, built the same way as the
            // other sprites.
            detailPanelHub.playImage = Spr(6, 6);
            detailPanelHub.stopImage = Spr(7, 7);
            // The close buttons: the first is the browser's, which gets its listener as closeBrowserBtn.
            detailPanelHub.detailPanelCloseBtnArr = new[] { closeBrowserButton, detailArticleClose, detailImageClose, detailVideoClose };
            detailPanelHub.videoRawImage = videoRawImage;
            detailPanelHub.pictureRawImage = detailPicture;
            detailPanelHub.browserPanel = browserPanel;
            detailPanelHub.browserLoading = browserLoading;
            detailPanelHub.browser = browser;
            detailPanelHub.closeBrowserBtn = closeBrowserButton;
            detailPanelHub.videoSlider = videoSlider;
            detailPanelHub.ArticleScrollbar = detailScrollbar;

            AboutPanelHub aboutPanelHub = hubs.AddComponent<AboutPanelHub>();
            aboutPanelHub.aboutPanel = aboutPanel;
            aboutPanelHub.aboutCloseButton = aboutCloseButton;
            ExitPanelHub exitPanelHub = hubs.AddComponent<ExitPanelHub>();
            exitPanelHub.exitPanel = exitPanel;
            exitPanelHub.quitButton = quitButton;
            exitPanelHub.returnButton = returnButton;
            TooltipHub tooltipHub = hubs.AddComponent<TooltipHub>();
            tooltipHub.tipPanel = tipPanel;
            tooltipHub.tipText = tipText;
            tooltipHub.createNodeTip = toolTipLanguage.createNodeTipText[0];
            tooltipHub.deleteNodeTip = toolTipLanguage.deleteNodeTipText[0];
            tooltipHub.editNodeTip = toolTipLanguage.editNodeTipText[0];
            tooltipHub.createLinkTip = toolTipLanguage.createLinkTipText[0];
            tooltipHub.deleteLinkTip = toolTipLanguage.deleteLinkTipText[0];
            UploadHub uploadHub = hubs.AddComponent<UploadHub>();
            uploadHub.serviceData = serviceData;
            DownloadHub downloadHub = hubs.AddComponent<DownloadHub>();
            downloadHub.versionData = versionData;
            downloadHub.serviceData = serviceData;
            downloadHub.overTime = 10f;
            downloadHub.downloadLink = new[] { "", "" };
            downloadHub.downloadTipText = new[] { "", "" };
            VersionDataHub versionDataHub = hubs.AddComponent<VersionDataHub>();
            versionDataHub.versionData = versionData;
            versionDataHub.updateTip = updateTip;
            SkyboxHub skyboxHub = hubs.AddComponent<SkyboxHub>();
            skyboxHub.skyboxData = skyboxData;
            // Makes six materials named "Skybox0" to "Skybox5". SkyboxHub holds the array and
            // SkyboxData holds the shared sky settings.
            skyboxHub.skyboxes = new Material[6];
            for (int i = 0; i < skyboxHub.skyboxes.Length; i++)
            {
                skyboxHub.skyboxes[i] = new Material((Shader)null) { name = "Skybox" + i };
            }
            FileSaveAndLoadHub fileHub = hubs.AddComponent<FileSaveAndLoadHub>();
            fileHub.openFileButton = openFileButton;
            fileHub.saveFileButton = saveFileButton;

            UIConfigHub uiConfigHub = hubs.AddComponent<UIConfigHub>();
            uiConfigHub.uIConfigData = uiConfigData;
            uiConfigHub.stylePanelTitle = new[] { styleTitle };
            uiConfigHub.styleBG = styleBG;
            // The slider handles are collected in the order layer range, layer height, line
            // radius, curve. Handle() depends on the "Handle" child that Sld creates.
            uiConfigHub.styleSliderliderBG = new[] { Handle(layerRangeSlider), Handle(layerHeightSlider), Handle(lineRadiusSlider), Handle(curveNodeSlider) };
            uiConfigHub.styleTextBoxBG = new[] { lineColorField.GetComponent<Image>() };
            uiConfigHub.styleTextBoxText = new[] { lineColorField.textComponent, lineColorLabel, arcTypeLabel, themeLabel };
            uiConfigHub.styleDropdownBG = new[] { arcTypeDropdown.GetComponent<Image>(), themeDropdown.GetComponent<Image>() };
            uiConfigHub.createEditPanelTitle = new[] { createPanelTitle, editPanelTitle };
            uiConfigHub.createEditPanelBG = new[] { createBG };
            // The create/edit lists are turned into arrays here, after every panel has been built.
            // Anything registered after this line is left out of createEditPanelTextBoxBG and
            // createEditPanelTextBoxText.
            uiConfigHub.createEditPanelTextBoxBG = createBoxes.ToArray();
            // The button backgrounds and the button labels on the next line use the same order:
            // create, edit, extract.
            uiConfigHub.createEditPanelButtonBG = new[] { createButton.GetComponent<Image>(), editButton.GetComponent<Image>(), extractButton.GetComponent<Image>() };
            uiConfigHub.createEditPanelButtonText = new[] { LabelOf(createButton), LabelOf(editButton), LabelOf(extractButton) };
            uiConfigHub.createEditPanelTextBoxText = createTexts.ToArray();
            uiConfigHub.createEditPanelDropdownBG = nodeTypeDropdown.GetComponent<Image>();
            uiConfigHub.createEditPanelScrollbar = articleInputScrollbar.GetComponent<Image>();
            // The detail page backgrounds and titles both follow the order article, image, video.
            uiConfigHub.detailPanelBG = new[] { detailArticleBG, detailImageBG, detailVideoBG };
            uiConfigHub.detailPanelText = new[] { detailArticleTitle, detailImageTitle, detailVideoTitle };
            uiConfigHub.articleScrollbar = detailScrollbar.GetComponent<Image>();
            uiConfigHub.aboutPanelBG = aboutBG;
            uiConfigHub.aboutPanelText = new[] { aboutTextEN, aboutTextCN, aboutLink };
            uiConfigHub.exitPanelBG = exitBG;
            uiConfigHub.exitPanelText = exitTip;

            MultiLanguageHub multiLanguageHub = hubs.AddComponent<MultiLanguageHub>();
            multiLanguageHub.titleText = titleText;
            multiLanguageHub.toolTipLanguage = toolTipLanguage;
            multiLanguageHub.nowLanguage = nowLanguage;
            multiLanguageHub.createPanelTitle = createPanelTitle;
            multiLanguageHub.editPanelTitle = editPanelTitle;
            multiLanguageHub.inputContent = inputContent;
            multiLanguageHub.inputPath = inputPath;
            multiLanguageHub.inputURL = inputURL;
            multiLanguageHub.inputPreview = inputPreview;
            multiLanguageHub.createButton = LabelOf(createButton);
            multiLanguageHub.editButton = LabelOf(editButton);
            multiLanguageHub.extractButton = LabelOf(extractButton);
            // The "as tag" labels are listed article first, then image. The video and web page
            // panels have no such toggle.
            multiLanguageHub.asTag = new[] { articleAsTag, imageAsTag };
            multiLanguageHub.inputTitle = new[] { articleTitleLabel, imageTitleLabel, videoTitleLabel, webpageTitleLabel };
            // Title() reads the "Title" child that Sld makes only when it is given a title, so it
            // works for these style sliders.
            multiLanguageHub.lineRadius = Title(lineRadiusSlider);
            multiLanguageHub.lineColor = lineColorLabel;
            multiLanguageHub.arcType = arcTypeLabel;
            multiLanguageHub.layerRange = Title(layerRangeSlider);
            multiLanguageHub.layerHeight = Title(layerHeightSlider);
            multiLanguageHub.theme = themeLabel;
            multiLanguageHub.resetButton = resetTip;
            multiLanguageHub.colorPanelButton = colorPanelTip;
            multiLanguageHub.extractButtonTip = Tip(extractButton, toolTipLanguage.extractButtonTipText[0]);
            // Each tooltip array lists the image panel's button first and the web page panel's
            // second.
            multiLanguageHub.localPictureButton = new[] { Tip(loadPictureButton, toolTipLanguage.localPictureButtonText[0]), Tip(webpagePictureButton, toolTipLanguage.localPictureButtonText[0]) };
            multiLanguageHub.uploadPictureButton = new[] { Tip(uploadImageButton, toolTipLanguage.uploadPictureButtonText[0]), Tip(webpageUploadButton, toolTipLanguage.uploadPictureButtonText[0]) };
            multiLanguageHub.skyboxTitle = skyboxTitle;
            multiLanguageHub.downloadTip = downloadTip;
            multiLanguageHub.aboutButton = LabelOf(aboutButton);
            multiLanguageHub.aboutPanelContent = new[] { aboutEN, aboutCN };
            multiLanguageHub.exitPanelTip = exitTip;
            multiLanguageHub.ixroNorPageLink = aboutLink;

            // The assistants and controllers are added here, but five of them get their curLeader
            // only after CoreController exists.
            CoreUIAssistant coreUIAssistant = hubs.AddComponent<CoreUIAssistant>();
            coreUIAssistant.debugText = debugText;
            CoreDataAssistant coreDataAssistant = hubs.AddComponent<CoreDataAssistant>();
            UnitCtrl unitCtrl = hubs.AddComponent<UnitCtrl>();
            DetailPageCtrl detailPageCtrl = hubs.AddComponent<DetailPageCtrl>();
            CreatoinEditCtrl creationEditCtrl = hubs.AddComponent<CreatoinEditCtrl>();
            InteractiveCtrl interactiveCtrl = hubs.AddComponent<InteractiveCtrl>();
            WebReqCtrl webReqCtrl = hubs.AddComponent<WebReqCtrl>();

            // ---- controllers ----
            GameObject controllers = new GameObject("Controllers");
            // StartController gets the UI hub, the tree generator, both tree data objects and the
            // environment hub.
            StartController startController = controllers.AddComponent<StartController>();
            startController.uiHub = uiHub;
            startController.treeGenHub = treeGenHub;
            startController.treeData = treeData;
            startController.treeVisualData = treeVisualData;
            startController.environmentHub = environmentHub;
            // CoreController receives every hub, assistant and controller made above, plus the
            // shared data objects.
            CoreController core = controllers.AddComponent<CoreController>();
            core.treeData = treeData;
            core.treeVisualData = treeVisualData;
            core.statusData = statusData;
            core.cameraConfig = cameraConfig;
            core.uiConfig = uiConfig;
            core.uiHub = uiHub;
            core.gameUIHub = gameUIHub;
            core.treeGenHub = treeGenHub;
            core.curveGenHub = curveGenHub;
            core.nodeLODViewHub = nodeLODViewHub;
            core.camMoveHub = camMoveHub;
            core.dragClusterHub = dragClusterHub;
            core.cameraFacingHub = cameraFacingHub;
            core.treeSaveHub = treeSaveHub;
            core.tzTreeParserHub = parserHub;
            core.unitDetailHub = unitDetailHub;
            core.unitLinkHub = unitLinkHub;
            core.unitAddHub = unitAddHub;
            core.unitEditHub = unitEditHub;
            core.unitDelHub = unitDelHub;
            core.outlineHub = outlineHub;
            core.cursorHub = cursorHub;
            core.helpCurveHub = helpCurveHub;
            core.dataHub = dataHub;
            core.coreUIAssistant = coreUIAssistant;
            core.coreDataAssistant = coreDataAssistant;
            core.unitCtrl = unitCtrl;
            core.detailPageCtrl = detailPageCtrl;
            core.creationEditCtrl = creationEditCtrl;
            core.interactiveCtrl = interactiveCtrl;
            core.webReqCtrl = webReqCtrl;
            core.mouseHub = mouseHub;
            core.cameraHub = cameraHub;
            core.cameraEffectHub = cameraEffectsHub;
            // Sets new-node placement ranges as (min, max): a radius of 6 to 12 and a height of -4
            // to 4.
            core.newNodeRadiusRange = new Vector2(6f, 12f);
            core.newNodeHeight = new Vector2(-4f, 4f);
            core.audioHub = audioHub;
            core.navigationHub = navigationHub;
            core.nodeEditCreateHub = nodeEditCreateHub;
            core.styleHub = styleHub;
            core.detailPanelHub = detailPanelHub;
            core.aboutPanelHub = aboutPanelHub;
            core.tooltipHub = tooltipHub;
            core.uploadHub = uploadHub;
            core.downloadHub = downloadHub;
            core.multiLanguageHub = multiLanguageHub;
            core.versionDataHub = versionDataHub;
            core.skyboxHub = skyboxHub;
            core.uIConfigHub = uiConfigHub;
            core.exitPanelHub = exitPanelHub;
            core.fileData = fileData;
            core.skyboxData = skyboxData;
            core.uiConfigData = uiConfigData;
            core.debugText = debugText;
            // curLeader is assigned to CoreUIAssistant, UnitCtrl, DetailPageCtrl, CreatoinEditCtrl
            // and InteractiveCtrl. CoreDataAssistant and WebReqCtrl do not get it here.
            coreUIAssistant.curLeader = core;
            unitCtrl.curLeader = core;
            detailPageCtrl.curLeader = core;
            creationEditCtrl.curLeader = core;
            interactiveCtrl.curLeader = core;
            // EndController is wired to the end screen's hub and the network hub.
            EndController endController = controllers.AddComponent<EndController>();
            endController.uiHub = uiHub;
            endController.endUIHub = endUIHub;
            endController.networkHub = networkHub;
            // DebugController gets only the UI hub, which holds the debug screen.
            controllers.AddComponent<DebugController>().uiHub = uiHub;
        }

        /// <summary>
        /// The node TreeGenHub instantiates: a frame with the title, the picture in front of its
        /// left part, and the four icons (closed) whose anchors sit on the frame's edges.
        /// </summary>
        static GameObject NodePrefab()
        {
            GameObject node = new GameObject("MetaNode");
            Transform t = node.transform;
            // The frame is 6 wide and 3.73 high. Anchors placed under it are scaled with it, which
            // is what puts them on its edges.
            GameObject frame = Quad(UnitName.FRAME, t, Vector3.zero, new Vector3(6f, 3.73f, 1f), true);
            // The frame, not the root node, carries the drag and edge-alignment components, and it
            // has its own mesh collider from Quad.
            frame.AddComponent<DragObject>();
            frame.AddComponent<AlignTheEdge>();
            // The picture sits 1.8 to the left of centre and 0.01 nearer on -z than the frame, so
            // it does not share the frame's plane.
            GameObject img = Quad(UnitName.FRONT_IMG, t, new Vector3(-1.8f, 0f, -0.01f), new Vector3(2f, 2f, 1f), true);
            img.AddComponent<PreviewIcon>();
            GameObject title = new GameObject("Title");
            TextMeshPro tm = title.AddComponent<TextMeshPro>();
            title.transform.SetParent(t, false);
            // The title goes 1.2 to the right of centre, the opposite side from the picture, and
            // 0.01 forward like it.
            title.transform.localPosition = new Vector3(1.2f, 0f, -0.01f);
            // All four icons start at the node's origin with 0.8 scale. Their resting places are
            // the anchors made under the frame further down.
            GameObject addIcon = Quad(UnitName.ICON_ADD, t, Vector3.zero, new Vector3(0.8f, 0.8f, 1f), true);
            addIcon.AddComponent<AddIcon>();
            GameObject editIcon = Quad(UnitName.ICON_EDIT, t, Vector3.zero, new Vector3(0.8f, 0.8f, 1f), true);
            editIcon.AddComponent<EditIcon>();
            GameObject delIcon = Quad(UnitName.ICON_DEL, t, Vector3.zero, new Vector3(0.8f, 0.8f, 1f), true);
            delIcon.AddComponent<DelIcon>();
            GameObject linkIcon = Quad(UnitName.ICON_LINK, t, Vector3.zero, new Vector3(0.8f, 0.8f, 1f), true);
            LinkIcon link = linkIcon.AddComponent<LinkIcon>();
            // The link icon gets two 16×16 textures as its add and delete images.
            link.linkAddIcon = Tex(16, 16);
            link.linkDelIcon = Tex(16, 16);
            GameObject[] icons = { addIcon, editIcon, delIcon, linkIcon };
            // Every icon starts inactive, so a new node shows no icons until something turns them
            // on.
            foreach (GameObject icon in icons)
            {
                icon.SetActive(false);
            }

            // Meta receives the four icons in the order add, edit, delete, link. The frame and
            // link icon are then also stored under their own MetaNode fields.
            MetaNode meta = Meta(node, frame, img, tm, icons);
            meta.linkFrame = frame.transform;
            meta.linkedIcon = linkIcon;
            meta.delIcon = delIcon;
            // isDemoTest is set to false. Each of the eight content types gets its own blank icon
            // texture, and the picture quad is the plane SimpleLoad draws on.
            SimpleLoad load = node.AddComponent<SimpleLoad>();
            load.isDemoTest = false;
            load.articleIcon = Tex(64, 64);
            load.imageIcon = Tex(64, 48);
            load.videoIcon = Tex(64, 36);
            load.audioIcon = Tex(64, 64);
            load.webPageIcon = Tex(64, 40);
            load.webVideoIcon = Tex(64, 36);
            load.pdfIcon = Tex(48, 64);
            load.treeIcon = Tex(64, 64);
            load.imgPlane = img;
            Alpha(node, frame, tm, img);
            // AutoFitPosition gets the icons, picture, title object and frame, so it can move and
            // resize them to fit.
            AutoFitPosition fit = node.AddComponent<AutoFitPosition>();
            fit.addBtn = addIcon;
            fit.editBtn = editIcon;
            fit.delBtn = delIcon;
            fit.linkBtn = linkIcon;
            fit.image = img;
            fit.textMesh = title;
            // With the frame's 6 × 3.73 scale, the anchors land at these node-space points: add
            // (3, 0), edit (0, 1.865), delete (-1.5, -1.865) and link (1.5, -1.865).
            fit.addPos = Anchor("AddPos", frame.transform, new Vector3(0.5f, 0f, 0f));
            fit.editPos = Anchor("EditPos", frame.transform, new Vector3(0f, 0.5f, 0f));
            fit.delPos = Anchor("DelPos", frame.transform, new Vector3(-0.25f, -0.5f, 0f));
            fit.linkPos = Anchor("LinkPos", frame.transform, new Vector3(0.25f, -0.5f, 0f));
            fit.targetFrame = frame;
            // Three of the ranges start from the values used above: imagePosRange starts at the
            // picture's -1.8, textPosRangeWithImage at the title's 1.2, and
            // frameWidthRangeImageText at the frame's width of 6.
            fit.textWidthRange = new Vector2(2f, 8f);
            fit.textPosRange = new Vector2(0f, 0f);
            fit.textPosRangeWithImage = new Vector2(1.2f, 1.3f);
            fit.frameWidthRangeTextOnly = new Vector2(3f, 9f);
            fit.frameWidthRangeImageText = new Vector2(6f, 12f);
            fit.imagePosRange = new Vector2(-1.8f, -4.8f);
            // Three vertical title offsets: 0, 0.3 and 0.6.
            fit.textOffsetYArr = new[] { 0f, 0.3f, 0.6f };
            // The billboard component sits on the root, so the whole node is turned, not just its
            // parts.
            node.AddComponent<CameraFacingBillboard>().couldUpdate = true;
            EngineLoop.MarkPrefab(node);
            return node;
        }

        // ---- small builders ----

        static Text LabelOf(Button button)
        {
            // Depends on the button having a child named "Label" with a Text. Without one, Find
            // returns null and GetComponent throws.
            return button.transform.Find("Label").GetComponent<Text>();
        }

        static TextMeshProUGUI Tmp(string name, Transform parent, string tag)
        {
            // The tag is set before the text component is added. Setting a tag that is not in the
            // project's tag list raises an error.
            GameObject go = UI(name, parent);
            go.tag = tag;
            return go.AddComponent<TextMeshProUGUI>();
        }

        // Parts of the create/edit panel, listed for its theme colours.
        static Text CreateText(string name, Transform parent, string text)
        {
            // Registers the label in createTexts, so it follows the create/edit panel's text
            // colour.
            Text label = Label(name, parent, text);
            createTexts.Add(label);
            return label;
        }

        static InputField CreateField(string name, Transform parent, string tag)
        {
            // Registers both the field's Image and its textComponent, so the box colour and the
            // typed text follow the panel theme.
            InputField field = Field(name, parent);
            field.tag = tag;
            createBoxes.Add(field.GetComponent<Image>());
            createTexts.Add(field.textComponent);
            return field;
        }

        static TMP_InputField TmpField(string name, Transform parent, string tag, string label, out Text labelText)
        {
            // The Image is added and registered before the TMP_InputField, and the label is
            // created as a child named "Label".
            GameObject go = UI(name, parent);
            go.tag = tag;
            createBoxes.Add(go.AddComponent<Image>());
            labelText = CreateText("Label", go.transform, label);
            return go.AddComponent<TMP_InputField>();
        }

        static Scrollbar Bar(string name, Transform parent)
        {
            // The scrollbar is built inactive. A size of 1 makes its handle fill the whole track.
            GameObject go = UI(name, parent, false);
            go.AddComponent<Image>();
            Scrollbar bar = go.AddComponent<Scrollbar>();
            bar.size = 1f;
            return bar;
        }

        static Slider Sld(string name, Transform parent, Vector2 range, string title)
        {
            GameObject go = UI(name, parent);
            // The Handle and optional Title children are created before the Slider component.
            // Handle() and Title() find them by those names.
            UI("Handle", go.transform).AddComponent<Image>();
            if (title != null)
            {
                Label("Title", go.transform, title);
            }
            Slider slider = go.AddComponent<Slider>();
            slider.minValue = range.x;
            slider.maxValue = range.y;
            // Min and max are set before value, because Slider clamps value to its range. Setting
            // value first would clamp it against the default 0–1 range.
            slider.value = range.x;
            return slider;
        }

        static Image Handle(Slider slider)
        {
            return slider.transform.Find("Handle").GetComponent<Image>();
        }

        static Text Title(Slider slider)
        {
            return slider.transform.Find("Title").GetComponent<Text>();
        }

        static Dropdown Drop(string name, Transform parent, params string[] options)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Image>();
            Dropdown dropdown = go.AddComponent<Dropdown>();
            // The caption is a child Text named "Label". The option list is built in the order
            // given, so each option's index equals its position among the arguments.
            dropdown.captionText = Label("Label", go.transform, "");
            var list = new List<Dropdown.OptionData>();
            foreach (string option in options)
            {
                list.Add(new Dropdown.OptionData(option));
            }
            dropdown.options = list;
            return dropdown;
        }

        static LeanTooltipData Tip(Button button, string text)
        {
            // Adds the tooltip data to the button's own object and returns it, so callers can keep
            // it for language changes.
            LeanTooltipData tip = button.gameObject.AddComponent<LeanTooltipData>();
            tip.Text = text;
            return tip;
        }

        static Texture2D Tex(int width, int height)
        {
            return new Texture2D(width, height);
        }

        static Sprite Spr(int width, int height)
        {
            // The rect covers the whole texture and the pivot sits at its centre.
            return Sprite.Create(Tex(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
        }

        static GameObject Quad(string name, Transform parent, Vector3 position, Vector3 scale, bool collider)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            // The mesh carries only a name and bounds of 1 by 1 by 0 centred on the origin. The
            // object's scale sets the quad's real size.
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Quad", bounds = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)) };
            // Each call creates a new material named after the object, so no two quads share a
            // material.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = name };
            if (collider)
            {
                // Every call in NodePrefab passes true, so each of the node's quads gets a
                // MeshCollider.
                go.AddComponent<MeshCollider>();
            }
            return go;
        }

        static Transform Anchor(string name, Transform parent, Vector3 position)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            // The position is local to the parent, so a parent's scale stretches it. That is how
            // the frame's scale turns ±0.5 and ±0.25 into edge points.
            go.transform.localPosition = position;
            return go.transform;
        }
    }
}
