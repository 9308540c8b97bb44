/*
 * Runs the boot sequence of the preload scene as a single Start coroutine. It sets analytics and
 * attribution keys per release region and enables the data services. It then waits in turn on disk
 * data, network, the language pack, an account id, the server clock, unit data, asset bundles,
 * stage, user and shop data, and finally loads the main menu or asks whether to resume a saved
 * battle. Start and the click handlers write _loadingMessage, and AnimateLoadingTextWithDots
 * renders it with cycling dots. Button and dialog handlers subscribe to events and remove
 * themselves when they fire, and Update maps Escape to a quit prompt or the open panel's back
 * button.
 */
using UnityEngine;
using SolvaraGames.Nimbus.Service;
using System.Collections.Generic;
using GoPlaySDK;

public class PreLoadSceneManager : SolvaraMonoBehaviour
{
    public AudioClip MainMenuBGM;
    /// <summary>
    /// Parent of the restore buttons. It is hidden in Awake and shown only to a user with no
    /// account id who has not gone through the demo game.
    /// </summary>
    public GameObject RestoreGroupGO;
    public tk2dUIItem FBRestoreBtn;
    public tk2dSprite PlatformRestoreBtnSprite;
    /// <summary>
    /// Hidden in Middle East builds and in Chinese builds that have a store platform.
    /// </summary>
    public tk2dUIItem GoPlayRestoreBtn;
    public tk2dUIItem StartGameBtn;
    public tk2dSprite LogoSprite;
    /// <summary>
    /// Written by AnimateLoadingTextWithDots, which stops once this object is destroyed.
    /// </summary>
    public TMPro.TextMeshPro LoadingText;

    /// <summary>
    /// Status text read every 0.37 s by AnimateLoadingTextWithDots. When it is empty, only the dots
    /// show.
    /// </summary>
    string _loadingMessage = string.Empty;

    // Use this for initialization
    void Awake()
    {
        // Hides the entry buttons before the first frame, so they never appear before Start
        // decides whether a new user needs them.
        StartGameBtn.gameObject.SetActive(false);
        RestoreGroupGO.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine. Each yield return null resumes
    /// on the next frame, so every while loop below polls a flag once per frame and has no timeout.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        if (GameGlobals.Region == ReleaseRegion.China)
            LogoSprite.SetSprite("LogoCN");

        // Resumes on the next frame, after every other object in the scene has had its Start
        // called.
        yield return null;

        EtceteraAndroid.enableImmersiveMode(true);

        // Beta connections use the beta token in any region. Other connections choose a token by
        // region, and a region not listed here leaves Mixpanel.Token as it was.
        switch (GameGlobals.ConnectionType)
        {
            case ConnectionType.Beta:
                Mixpanel.Token = "YOUR_MIXPANEL_TOKEN_BETA";
                break;
            default:
                if (GameGlobals.Region == ReleaseRegion.MiddleEast)
                    Mixpanel.Token = "YOUR_MIXPANEL_TOKEN_MENA";
                else if (GameGlobals.Region == ReleaseRegion.EU)
                    Mixpanel.Token = "YOUR_MIXPANEL_TOKEN_EU";
                else if (GameGlobals.Region == ReleaseRegion.China)
                    Mixpanel.Token = "YOUR_MIXPANEL_TOKEN_CN";
                break;
        }

        // Chinese builds initialise the store platform and begin an early login here, well before
        // the later login wait that runs once the account id is settled.
        if (GameGlobals.Region == ReleaseRegion.China)
        {
            CNPlatformsManager.Init();
            CNPlatformsManager.EarlyLogin();
        }

        GoPlaySdk.Instance.UseLiveServer = true;


        // The per-frame polling loops below tick at this requested rate.
        Application.targetFrameRate = 60;

        // Runs alongside Start and keeps redrawing LoadingText from _loadingMessage until
        // LoadingText is destroyed.
        StartCoroutine(AnimateLoadingTextWithDots());

        if (GameGlobals.Region != ReleaseRegion.China)
            WebViewPanel.ShowNews = true;
        // Local save data has to be ready first, because almost every later branch reads User or
        // UserPref from it.
        _loadingMessage = "Disk Data";
        while (!PersistentDataController.Instance.IsInitialised)
        {
            yield return null;
        }

        tk2dUIAudioManager.Instance.PlayBgm(MainMenuBGM);


        // With no network, shows an error dialog and polls reachability every frame. No Retry
        // handler is attached here, so the dialog closes only when reachability changes.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DialogPanel.Instance.AnimateIn(0);
            DialogPanel.Instance.UpdatePanel("Error", "No network access detected", "Retry", null, false, false);
            while (Application.internetReachability == NetworkReachability.NotReachable)
                yield return null;
            DialogPanel.Instance.AnimateOut(true);
        }

        // Attribution setup follows the token switch. Beta uses the test package, Middle East uses
        // its own keys and EU uses the main keys. Other non-beta regions, China included, skip
        // Init.
        switch (GameGlobals.ConnectionType)
        {
            case ConnectionType.Beta:
                MATSDK.MATBinding.Init("YOUR_MAT_ADVERTISER_ID", "YOUR_MAT_CONVERSION_KEY");
                MATSDK.MATBinding.SetPackageName("com.brarolin.battlespheres.test");
                break;
            default:
                if (GameGlobals.Region == ReleaseRegion.MiddleEast)
                {
                    MATSDK.MATBinding.Init("YOUR_MAT_ADVERTISER_ID_MENA", "YOUR_MAT_CONVERSION_KEY_MENA");
                    MATSDK.MATBinding.SetPackageName("com.obdelor.battlespheres");
                }
                else
                {
                    if (GameGlobals.Region != ReleaseRegion.China && GameGlobals.Region == ReleaseRegion.EU)
                    {
                        MATSDK.MATBinding.Init("YOUR_MAT_ADVERTISER_ID", "YOUR_MAT_CONVERSION_KEY");
                        MATSDK.MATBinding.SetPackageName("com.brarolin.battlespheres");
                    }

                }
                break;
        }

        if (GameGlobals.Region == ReleaseRegion.EU)
            MATSDK.MATBinding.SetGoogleAdvertisingId(GA.SettingsGA.GetAdvertisingIDAndroid(), false);

        // A user who already has a stored id gets an attribution session measured right away. New
        // users are measured later, after an id is assigned.
        if (GameGlobals.Region != ReleaseRegion.China && !string.IsNullOrEmpty(PersistentDataController.Instance.User.MongoId))
        {
            MATSDK.MATBinding.SetUserId(PersistentDataController.Instance.User.MongoId);
            MATSDK.MATBinding.SetUserName(PersistentDataController.Instance.User.Name);
            MATSDK.MATBinding.MeasureSession();
        }


        // The loops further down poll flags on these services (clock, unit data, world data, shop
        // data, assets), so they are switched on before any of those waits.
        MaintenanceService.Instance.enabled = true;
        GeneralService.Instance.enabled = true;
        IAPService.Instance.enabled = true;
        ShopService.Instance.enabled = true;
        WorldDataService.Instance.enabled = true;
        UnitDataService.Instance.enabled = true;
        DynamicAssetsManager.Instance.enabled = true;



        // A user with no chosen language picks one. EU and Middle East open their language panels,
        // while China loads Simplified Chinese resources and pulls the pack with no panel.
        if (PersistentDataController.Instance.User.PreferredLanguage == Language.Undefined)
        {
            _loadingMessage = string.Empty;

            // Clears the status text, so only dots show during the 0.7 s pause before the panel
            // appears.
            yield return new WaitForSeconds(0.7f);


            if (GameGlobals.Region == ReleaseRegion.EU)
                LanguagePanel.Instance.AnimateIn(0);
            else if (GameGlobals.Region == ReleaseRegion.MiddleEast)
                LanguagePanelMENA.Instance.AnimateIn(0);
            else if (GameGlobals.Region == ReleaseRegion.China)
            {
                DynamicAssetsManager.Instance.LoadChineseSimplifiedResources();
                DynamicAssetsManager.Instance.PullLanguagePack(false);
            }

            // Checks only LanguagePanel.Reference. When it is null, the loop ends at once and the
            // language-pack wait below takes over.
            while (LanguagePanel.Reference != null && LanguagePanel.Reference.IsShowing)
                yield return null;
        }
        else
        {

            // A Chinese install with no account id that has not played the demo clears Unity's
            // cache and loads Simplified Chinese resources before the pack is pulled.
            if (GameGlobals.Region == ReleaseRegion.China && string.IsNullOrEmpty(PersistentDataController.Instance.User.MongoId) && !PersistentDataController.Instance.UserPref.WentThroughDemoGame)
            {
                Caching.CleanCache();
                DynamicAssetsManager.Instance.LoadChineseSimplifiedResources();
            }
            DynamicAssetsManager.Instance.PullLanguagePack(false);

        }

        // Progress is a 0 to 1 fraction shown as a percent, so 0.4567 reads "Loading Language Pack
        // (45.67%)". At zero progress the plain text shows, and with no request the message is
        // left unchanged.
        _loadingMessage = "Loading Language Pack";
        while (!DynamicAssetsManager.Instance.IsLanguageLoadingComplete)
        {
            if (DynamicAssetsManager.Instance.CurrentWWW != null)
            {
                if (DynamicAssetsManager.Instance.CurrentWWW.progress > 0)
                    _loadingMessage = "Loading Language Pack (" + DynamicAssetsManager.Instance.CurrentWWW.progress.ToString("0.00%") + ")";
                else
                    _loadingMessage = "Loading Language Pack";
            }
            yield return null;
        }


        // Outside the editor, a missing account id is restored from the AES-encrypted copy that
        // the identity step below writes to PlayerPrefs. If no copy exists, the id stays null.
        if (!Application.isEditor)
        {
            if (PersistentDataController.Instance.User.MongoId == null || PersistentDataController.Instance.User.MongoId.Length <= 0)
            {
                Debug.LogWarning("Mongo Id lost. Have to get from backup!");
  
                string mongoIdHashed = PlayerPrefs.GetString("MongoId");
                string mongoId = null;
                if (!string.IsNullOrEmpty(mongoIdHashed))
                    mongoId = SolvaraAES.Instance.Decrypt(mongoIdHashed);

                PersistentDataController.Instance.User.MongoId = mongoId;
            }
        }

        // The FirstLoad flag limits the first-load event to one send per install, and it is saved
        // at once.
        if (!PersistentDataController.Instance.UserPref.FirstLoad && GameGlobals.ActivateAnalytics)
        {
            PersistentDataController.Instance.UserPref.FirstLoad = true;
            PersistentDataController.Instance.SaveLocalData();
            GA.API.Design.NewEvent("UA: First Load");
        }

        if (!GameGlobals.ActivateAnalytics)
            Debug.LogWarning("Analytics is off!");

        // Still no account id after recovery, so the user is new or must restore. Empty is set to
        // null because the wait for an id below tests for null only.
        if (PersistentDataController.Instance.User.MongoId == null || PersistentDataController.Instance.User.MongoId.Length <= 0)
        {
            PersistentDataController.Instance.User.MongoId = null;

            _loadingMessage = "Unit Data";
            while (!UnitDataService.Instance.IsInitialised)
            {
                yield return null;
            }

            LoadingText.gameObject.SetActive(false);

            // Users who have not gone through the demo game get Start and restore buttons. The
            // rest go through unit selection and account creation.
            if (!PersistentDataController.Instance.UserPref.WentThroughDemoGame)
            {
                RestoreGroupGO.gameObject.SetActive(true);
                StartGameBtn.gameObject.SetActive(true);

                // In China, no store platform means no restore buttons at all. With a platform,
                // the GoPlay button is hidden and the platform button shows a sprite named from
                // the enum value followed by "Logo".
                if (GameGlobals.Region == ReleaseRegion.China)
                {
                    if (GameGlobals.CNPlatform == CNPlatformTypes.None)
                        RestoreGroupGO.SetActive(false);
                    else
                        GoPlayRestoreBtn.gameObject.SetActive(false);
                    PlatformRestoreBtnSprite.SetSprite(GameGlobals.CNPlatform + "Logo");
                }
                else if (GameGlobals.Region == ReleaseRegion.MiddleEast)
                    GoPlayRestoreBtn.gameObject.SetActive(false);

                SolvaraGoKit.TweenTk2dTextMeshProInstancesAlphaRecursively(RestoreGroupGO, 1, 0, 1);
                SolvaraGoKit.TweenTk2dTextMeshProInstancesAlphaRecursively(StartGameBtn.gameObject, 1, 0, 1);

                // A restore started from these buttons sets MongoId, and that ends the wait for an
                // id below.
                FBRestoreBtn.OnClick += HandleFBRestoreOnClick;
                GoPlayRestoreBtn.OnClick += HandleGoPlayRestoreOnClick;
                StartGameBtn.OnClick += HandleStartNewGameOnClick;
            }
            else
            {
                RestoreGroupGO.gameObject.SetActive(false);
                StartGameBtn.gameObject.SetActive(false);

                // Each UA event is guarded by its own UserPref flag, saved right away, so it is
                // sent once per install.
                if (GameGlobals.ActivateAnalytics && !PersistentDataController.Instance.UserPref.FirstUnitSelection)
                {
                    PersistentDataController.Instance.UserPref.FirstUnitSelection = true;
                    PersistentDataController.Instance.SaveLocalData();
                    GA.API.Design.NewEvent("UA: Unit Selection");
                }

                InitialUnitSelectionPanel.Instance.AnimateIn(0);

                while (InitialUnitSelectionPanel.Instance.IsShowing)
                {
                    yield return null;
                }

                if (GameGlobals.ActivateAnalytics && !PersistentDataController.Instance.UserPref.FirstUsernameSelection)
                {
                    PersistentDataController.Instance.UserPref.FirstUsernameSelection = true;
                    PersistentDataController.Instance.SaveLocalData();
                    GA.API.Design.NewEvent("UA: Username Selection");
                }

                // Waits until neither the login panel nor the GoPlay login panel is showing.
                while (LoginPanel.Instance.IsShowing || GoPlayLoginPanel.Instance.IsShowing)
                {
                    yield return null;
                }

                // The user-data pull starts only once the server clock is loaded. While it runs,
                // the loading text reads "Creating account".
                while (!GeneralService.Instance.IsServerClockLoaded)
                    yield return null;

                UserDataService.Instance.PullDataFromServer();
                LoadingText.gameObject.SetActive(true);

                _loadingMessage = "Creating account";
            }

            // Blocks without a timeout until some flow assigns MongoId.
            while (PersistentDataController.Instance.User.MongoId == null)
            {
                yield return null;
            }

            if (GameGlobals.ActivateAnalytics)
            {
                GA.API.Design.NewEvent("UA: Username Selected");

                MATSDK.MATBinding.SetUserId(PersistentDataController.Instance.User.MongoId);
                MATSDK.MATBinding.MeasureSession();

                // Exp of zero or less counts as a new account. It registers the user with
                // GameAnalytics (EU adds the advertising id) and aliases the Mixpanel identity to
                // the id.
                if (PersistentDataController.Instance.User.Progression.Exp <= 0)
                {
                    if (GameGlobals.Region == ReleaseRegion.EU)
                    {
                        GA.API.User.NewUser(GA_User.Gender.Unknown, null, null, null, PersistentDataController.Instance.User.MongoId, null, null, null, null, null, GA.SettingsGA.GetAdvertisingIDAndroid());
                    }
                    else
                        GA.API.User.NewUser(GA_User.Gender.Unknown, null, null, null, PersistentDataController.Instance.User.MongoId, null, null, null, null, null, null);
                    Mixpanel.SendEvent("$create_alias", new[] { "alias" }, PersistentDataController.Instance.User.MongoId);
                }
            }
        }

        #pragma warning disable 618
        // Saves the settled id as the encrypted backup that the recovery step above reads on a
        // later launch. Warning 618 (obsolete member) is suppressed around these calls.
        Mixpanel.DistinctID = PersistentDataController.Instance.User.MongoId;
        PlayerPrefs.SetString("MongoId", SolvaraAES.Instance.Encrypt(PersistentDataController.Instance.User.MongoId));
        PlayerPrefs.Save();
        #pragma warning restore 618

        // Chinese store builds (baishan has no store) must be logged in before user data is synced. The loop waits
        // without a timeout.
        if (GameGlobals.Region == ReleaseRegion.China && GameGlobals.CNPlatform != CNPlatformTypes.None && GameGlobals.CNPlatform != CNPlatformTypes.baishan && !CNPlatformsManager.IsLoggedIn())
        {
            _loadingMessage = "User Data";
            yield return null;
            CNPlatformsManager.Login();
            while (!CNPlatformsManager.IsLoggedIn())
                yield return null;
        }

        // From here on only loading progress is shown, whichever branch ran above.
        RestoreGroupGO.gameObject.SetActive(false);
        StartGameBtn.gameObject.SetActive(false);
        LoadingText.gameObject.SetActive(true);


        _loadingMessage = "Syncing Time";
        while (!GeneralService.Instance.IsServerClockLoaded)
            yield return null;

        // Returning users have not pulled user data yet, so the pull starts here after the clock
        // has loaded. New users already started it in the account branch.
        if (!UserDataService.Instance.IsUserDataPulled)
            UserDataService.Instance.PullDataFromServer();

        _loadingMessage = "Unit Data";
        while (!UnitDataService.Instance.IsInitialised)
        {
            yield return null;
        }

        _loadingMessage = "Game Assets";
        // The index is zero-based, hence the +1. For example, index 2 of 5 bundles at progress 0.5
        // shows the bundle type followed by "3/5 (50.00%)".
        while (!DynamicAssetsManager.Instance.IsLoadingComplete)
        {
            if (DynamicAssetsManager.Instance.CurrentWWW != null)
            {
                if (DynamicAssetsManager.Instance.CurrentWWW.progress > 0)
                    _loadingMessage = DynamicAssetsManager.Instance.CurrentLoadingBundleType + " " + (DynamicAssetsManager.Instance.CurrentWWWIdx + 1) + "/" + DynamicAssetsManager.Instance.TotalBundles + " (" + DynamicAssetsManager.Instance.CurrentWWW.progress.ToString("0.00%") + ")";
                else
                    _loadingMessage = "Game Assets";
            }
            yield return null;
        }

        _loadingMessage = "Stage Data";
        while (!WorldDataService.Instance.IsWorldDataPulled)
        {
            yield return null;
        }

        while (!WorldDataService.Instance.IsChapterImagesLoaded)
        {
            yield return null;
        }

        _loadingMessage = "User Data";
        while (!UserDataService.Instance.IsUserDataPulled)
        {
            yield return null;
        }

        _loadingMessage = "Shop Data";
        // Also waits until no unclaimed purchase packages are pending.
        while (!IAPService.Instance.IsIAPDataPulled || IAPService.Instance.UnclaimedPackagesPending)
        {
            yield return null;
        }

        // Covers a language reload started after the first wait, such as the restore handler's
        // PullLanguagePack(true).
        if (!DynamicAssetsManager.Instance.IsLanguageLoadingComplete)
        {
            _loadingMessage = "Language Data";
            while (!DynamicAssetsManager.Instance.IsLanguageLoadingComplete)
                yield return null;
        }

        // A saved battle is dropped unless it is Normal mode, not BattleTower, has team 1 above 0
        // HP and has a ResumeCount of 0.
        if (PersistentDataController.Instance.SaveGame != null)
        if (PersistentDataController.Instance.SaveGame.Setup.GameMode != GameModeEnum.Normal || PersistentDataController.Instance.SaveGame.Setup.WorldType == WorldTypeEnum.BattleTower || PersistentDataController.Instance.SaveGame.Team1CurHp <= 0 || PersistentDataController.Instance.SaveGame.ResumeCount > 0)
        {
            PersistentDataController.Instance.SaveGame = null;
            PersistentDataController.Instance.SaveLocalData();
        }

        if (PersistentDataController.Instance.SaveGame == null)
        {
            _loadingMessage = "Loading Main Menu";
            // Loads the menu in the background and holds activation until the 0.5 s fade-out ends.
            // Start does not wait and carries on with the steps below.
            AsyncOperation loadSceneOpseration = Application.LoadLevelAsync("MainMenuScene");
            loadSceneOpseration.allowSceneActivation = false;
            FadeCamera.FadeOut(0.5f, () => { loadSceneOpseration.allowSceneActivation = true; });
        }
        else
        {
            _loadingMessage = "Resuming battle";
            // Waits for any open dialog to close before reusing the shared DialogPanel for the
            // resume prompt.
            while (DialogPanel.Instance.IsShowing)
                yield return null;

            DialogPanel.Instance.AnimateIn(0);
            DialogPanel.Instance.UpdatePanel("Resume", "You left the game during the battle. Do you wish to resume the battle?", "Yes", "No", true, true);

            // Each of the two handlers removes both subscriptions, so whichever button is clicked
            // leaves no handler behind.
            DialogPanel.Instance.OkBtn.OnClick += HandleResumeSaveOkOnClick;
            DialogPanel.Instance.CancelBtn.OnClick += HandleResumeSaveCancelOnClick;
        }

        // The steps from here run right after the scene load starts or the resume prompt appears,
        // without waiting for either.
        NotificationService.Instance.enabled = true;

        if (GameGlobals.Region == ReleaseRegion.EU)
        {
            Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID_EU", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
            Heyzap.HZIncentivizedAd.Fetch();
        }
        else if (GameGlobals.Region == ReleaseRegion.MiddleEast)
        {
            Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID_MENA", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
            Heyzap.HZIncentivizedAd.Fetch();
        }

        MATSDK.MATBinding.SetUserId(PersistentDataController.Instance.User.MongoId);

        // The Facebook id and name go to attribution only when the stored id is longer than two
        // characters.
        if (PersistentDataController.Instance.User.FacebookId != null && PersistentDataController.Instance.User.FacebookId.Length > 2)
        {
            MATSDK.MATBinding.SetFacebookUserId(PersistentDataController.Instance.User.FacebookId);
            MATSDK.MATBinding.SetUserName(PersistentDataController.Instance.User.Name);
        }

        // Refreshes the Mixpanel profile for any user with an id. Creation is converted from a
        // Unix timestamp and written in the round-trip "o" ISO 8601 format.
        if (GameGlobals.ActivateAnalytics && PersistentDataController.Instance.User.MongoId != null && PersistentDataController.Instance.User.MongoId.Length > 0)
        {
            GA.API.GenericInfo.SetSessionUUID(null);
            Mixpanel.DistinctID = PersistentDataController.Instance.User.MongoId;

            Dictionary<string, object> op = new Dictionary<string, object>(2);
            op["username"] = PersistentDataController.Instance.User.Name;
            op["id"] = PersistentDataController.Instance.User.MongoId;
            op["Creation"] = Utility.UnixTimestampToDateTime( PersistentDataController.Instance.User.CreationTime).ToString("o");

            op["Android"] = true;

            if (PersistentDataController.Instance.User.FacebookId != null && PersistentDataController.Instance.User.FacebookId.Length > 1)
                op["facebookId"] = PersistentDataController.Instance.User.FacebookId;

            Mixpanel.SendProfile("$set", op);
        }
    }

    /// <summary>
    /// Unsubscribes both resume handlers, flags the core scene to load the saved battle, fades the
    /// music and loads CoreGameScene with activation held until the fade ends.
    /// </summary>
    void HandleResumeSaveOkOnClick()
    {
        DialogPanel.Instance.OkBtn.OnClick -= HandleResumeSaveOkOnClick;
        DialogPanel.Instance.CancelBtn.OnClick -= HandleResumeSaveCancelOnClick;

        CoreGameManager.IsLoadingSavedGame = true;

        tk2dUIAudioManager.Instance.FadeBgm(0.5f);

        AsyncOperation loadSceneOpseration = Application.LoadLevelAsync("CoreGameScene");
        loadSceneOpseration.allowSceneActivation = false;

        FadeCamera.FadeOut(0.5f, () => { loadSceneOpseration.allowSceneActivation = true; });
    }

    /// <summary>
    /// Reports the abandoned battle and its earnings (0 when null) to the user service, then
    /// deletes the save and loads the main menu. The save must still be set here, since
    /// IncompleteGame reads it before it is cleared.
    /// </summary>
    void HandleResumeSaveCancelOnClick()
    {
        DialogPanel.Instance.OkBtn.OnClick -= HandleResumeSaveOkOnClick;
        DialogPanel.Instance.CancelBtn.OnClick -= HandleResumeSaveCancelOnClick;

        UserDataService.Instance.IncompleteGame(PersistentDataController.Instance.SaveGame.Setup, PersistentDataController.Instance.SaveGame.Earnings ?? 0);

        PersistentDataController.Instance.SaveGame = null;
        PersistentDataController.Instance.SaveLocalData();

        AsyncOperation loadSceneOpseration = Application.LoadLevelAsync("MainMenuScene");
        loadSceneOpseration.allowSceneActivation = false;

        FadeCamera.FadeOut(0.5f, () => { loadSceneOpseration.allowSceneActivation = true; });
    }

    /// <summary>
    /// Shows a one-button notice whose OK opens the store URL through OpenAppStoreURL. That handler
    /// removes itself.
    /// </summary>
    void ShowUpdatePanel()
    {
        DialogPanel.Instance.AnimateIn(0);
        DialogPanel.Instance.UpdatePanel("Attention!", "A new update with cool features is available in the app store!", "Ok", null, false, false);
        DialogPanel.Instance.OkBtn.OnClick += OpenAppStoreURL;
    }

    void OpenAppStoreURL()
    {
        DialogPanel.Instance.OkBtn.OnClick -= OpenAppStoreURL;
        Application.OpenURL(GameGlobals.APP_STORE_URL);
    }

    /// <summary>
    /// Sends the demo-start event, disables the button against a second click, sets the tutorial
    /// demo flag and loads CoreGameScene after the fade, with the music fading out.
    /// </summary>
    void HandleStartNewGameOnClick()
    {
        if (GameGlobals.ActivateAnalytics)
        {
            GA.API.Design.NewEvent("UA: Start Demo Game");
        }

        StartGameBtn.enabled = false;

        _loadingMessage = "Starting Tutorial";

        CoreGameTutorialManager.RunDemoGame = true;

        tk2dUIAudioManager.Instance.FadeBgm(0.5f);

        AsyncOperation loadSceneOpseration = Application.LoadLevelAsync("CoreGameScene");
        loadSceneOpseration.allowSceneActivation = false;

        FadeCamera.FadeOut(0.5f, () => { loadSceneOpseration.allowSceneActivation = true; });
    }

    /// <summary>
    /// EU restores through Facebook. It initialises, logs in, fetches the profile and then asks the
    /// user service to restore by Facebook id and name. Other regions restore through the store
    /// platform, logging in first if needed. Both paths end in
    /// HandleOnRestoreUsingFacebookComplete.
    /// </summary>
    void HandleFBRestoreOnClick()
    {
        if (GameGlobals.Region == ReleaseRegion.EU)
        {
            SolvaraFacebook.Instance.InitAndLogin((loggedIn) =>
                {
                    if (loggedIn)
                    {
                        // A failed login returns with no spinner shown. Only the EU profile fetch
                        // shows a spinner, and the error and completion paths hide it.
                        LoadSpinnerDialogPanel.Instance.AnimateIn(0);
                        SolvaraFacebook.Instance.GetMe((error, me) =>
                            {
                                if (error != null)
                                {
                                    LoadSpinnerDialogPanel.Instance.AnimateOut(true);
                                    DialogPanel.Instance.AnimateIn(0);
                                    DialogPanel.Instance.UpdatePanel("Error", "Failed to connect to Facebook!", "Ok", null, true, false);
                                }
                                else
                                {
                                    // Subscribes before starting the restore so the completion
                                    // event cannot be missed.
                                    UserDataService.Instance.OnRestoreUsingFacebookComplete += HandleOnRestoreUsingFacebookComplete;
                                    UserDataService.Instance.RestoreUsingFacebook(me.id, me.name); 
                                }
                            });
                    }
                });
        }
        else
        {
            if (!CNPlatformsManager.IsLoggedIn())
            {
                // The callback clears itself first, so a later login does not start the restore
                // again. A failed login ends the attempt quietly.
                CNPlatformsManager.OnLoginComplete = ( loggedIn ,  loginMsg ) =>
                    {
                        CNPlatformsManager.OnLoginComplete = null;

                        if (!loggedIn)
                            return;
                        
                        UserDataService.Instance.RestoreCNPlatform(CNPlatformsManager.GetPlatformUserId(), CNPlatformsManager.GetPlatformSessionKey(), (success, msg) => { HandleOnRestoreUsingFacebookComplete(success, msg); });
                    };
                CNPlatformsManager.Login();
            }
            else
            {
                UserDataService.Instance.RestoreCNPlatform(CNPlatformsManager.GetPlatformUserId(), CNPlatformsManager.GetPlatformSessionKey(), (success, msg) => { HandleOnRestoreUsingFacebookComplete(success, msg); });
            }
        }
    }

    /// <summary>
    /// Success needs both the flag and a non-null MongoId. On success the language pack is pulled
    /// with true, and the new id also ends Start's wait for an account id. Removing the handler
    /// does nothing on the platform path, where it was never added.
    /// </summary>
    void HandleOnRestoreUsingFacebookComplete(bool success, string msg)
    {
        LoadSpinnerDialogPanel.Instance.AnimateOut(true);
        UserDataService.Instance.OnRestoreUsingFacebookComplete -= HandleOnRestoreUsingFacebookComplete;

        if (PersistentDataController.Instance.User.MongoId == null || !success)
        {
            DialogPanel.Instance.AnimateIn(0);
            DialogPanel.Instance.UpdatePanel("Error", msg, "Ok", null, true, false);
        }
        else
        {
            DynamicAssetsManager.Instance.PullLanguagePack(true);

            if (GameGlobals.ActivateAnalytics)
            {
                GA.API.Design.NewEvent("UA: Platform Restore");
            }
        }
    }

    /// <summary>
    /// Opens the GoPlay login panel in Restore mode.
    /// </summary>
    void HandleGoPlayRestoreOnClick()
    {
        GoPlayLoginPanel.Instance.Mode = GoPlayLoginPanel.ModeEnum.Restore;

        GoPlayLoginPanel.Instance.AnimateIn(0);
    }

    /// <summary>
    /// Every 0.37 s, shows the current message with 0 to 3 trailing dots, with state cycling 0, 1,
    /// 2, 3, 0 through modulo 4. Reading _loadingMessage on each tick picks up Start's updates.
    /// Unity's null check ends the loop once LoadingText is destroyed.
    /// </summary>
    System.Collections.IEnumerator AnimateLoadingTextWithDots()
    {
        int state = 0;

        while (true)
        {
            yield return new WaitForSeconds(0.37f);

            if (LoadingText != null)
            {
                switch (state)
                {
                    case 0:
                        LoadingText.text = _loadingMessage;
                        break;
                    case 1:
                        LoadingText.text = _loadingMessage + ".";
                        break;
                    case 2:
                        LoadingText.text = _loadingMessage + "..";
                        break;
                    case 3:
                        LoadingText.text = _loadingMessage + "...";
                        break;
                }
                state = (state + 1) % 4;
            }
            else
                break;
        }
    }

    /// <summary>
    /// Escape is also the Android back key. With no panel open, Chinese builds first offer the quit
    /// to the platform SDK and return if it handled it, and other builds show a quit prompt.
    /// Otherwise, if the open non-stackable panel has an active back button, a click on it is
    /// simulated.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (StackablePanelStacks.Stacks[0] == null && NonStackablePanelCurrentDisplay.CurrentDisplayedPanel == null)
            {
                if (GameGlobals.Region == ReleaseRegion.China && CNPlatformsManager.Quit())
                    return;

                DialogPanel.Instance.AnimateIn(0);
                DialogPanel.Instance.UpdatePanel("Quit?", "Do you wish to quit the game?", "Ok", "Cancel", true, false);

                DialogPanel.Instance.OkBtn.OnClick += HandleQuitGameDialogOkBtnClick;
                DialogPanel.Instance.CancelBtn.OnClick += HandleQuitGameDialogCancelBtnClick;
            }
            else if (NonStackablePanelCurrentDisplay.CurrentDisplayedPanel != null && NonStackablePanelCurrentDisplay.CurrentDisplayedPanel.BackBtn != null && NonStackablePanelCurrentDisplay.CurrentDisplayedPanel.BackBtn.gameObject.activeInHierarchy)
            {
                NonStackablePanelCurrentDisplay.CurrentDisplayedPanel.BackBtn.SimulateClick();
            }
        }
    }

    void HandleQuitGameDialogOkBtnClick()
    {
        // Ends the application. Application.Quit has no effect in the editor.
        Application.Quit();
    }

    /// <summary>
    /// Removes both quit handlers, so a later OK on the shared dialog does not quit the game.
    /// </summary>
    void HandleQuitGameDialogCancelBtnClick()
    {
        DialogPanel.Instance.OkBtn.OnClick -= HandleQuitGameDialogOkBtnClick;
        DialogPanel.Instance.CancelBtn.OnClick -= HandleQuitGameDialogCancelBtnClick;
    }
}
