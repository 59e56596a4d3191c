/*
 * Drives a scan scene. Decoded QR content comes from the camera decoder's event or is pushed in by
 * method name, and goes to QRScanModel.Scan. The response's type picks a handler that shows one
 * result canvas, opens a web page or leaves the scene. Several handlers read the result cached in
 * m_resultBean, so the buttons on the result canvases need a prior successful scan. PlayerPrefs
 * carry state across scene loads: Start reads some flags once, and ids are written before
 * returning to the main scene. Update runs a small state machine that slides the button container
 * out and the help alert in, and back again.
 */
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using com.fentetor.game;
using MisaFen.UI;
using DG.Tweening;
using LitJson;
using QRCode;
using UnityEngine;
using UnityEngine.UI;

public class QRCodeManager : MonoBehaviour {
    #region 点击事件
    /// <summary>
    /// Values of QRScanBean.type returned by the scan request. SolveScanResult switches on them,
    /// and any other value only sends the event report.
    /// </summary>
    private const int SCAN_UNKNOW_CONTENT = -1;
    private const int SCAN_P_CODE = 1;
    private const int SCAN_T_CODE = 2;
    private const int SCAN_TOP_V_CODE = 3;
    private const int SCAN_BOTTON_V_CODE = 4;
    private const int SCAN_OLD_PRODUCT_CODE = 5;

    public UnityEngine.UI.Image ActiveToyImage;
    public UnityEngine.UI.Image ActiveResultImage;
    public UnityEngine.UI.Image ActiveSuccessImage;

    public Canvas m_CanvasIOS;
    public Canvas Scan_Canvas;
    public Canvas Active_Toy_Canvas;
    public Canvas VTop_Canvas;
    public Canvas VBottom_Canvas;
    public Canvas Active_Success_Canvas;
    public Canvas Active_Result_Canvas;
    public QRCodeDecodeController e_qrController; //设置为自己的QRController

    /// <summary>
    /// Result of the last response that carried one; a later response without a result leaves it
    /// unchanged. The T-code, activation, buy and go-back handlers read it.
    /// </summary>
    private QRCodeResultBean m_resultBean;

    public GameObject containerButton;
    public GameObject AlertPanel;
    public Text AlertTitle;
    public Text AlertMessage;
    public Image AlertImage;
    public Text AlertBottomMsg;
    public Text QueryText;
    public Text ResultText;
    public Text TipsText;

    /// <summary>
    /// Info prompt created by ActiveToyButtonClick for non-official accounts and destroyed by
    /// CloseAlert.
    /// </summary>
    private GameObject m_infoAlert;
    #endregion

    //IOS
    #region IOS扫面End
    private float time = 0;
    private bool ARMode = false;
    private bool isDoingAR = false;
    #endregion


    #region 暴露给iOS交互
    //call iOS
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void showNativeScanView(string gameObject, string callBackMethod);
    #endregion

    /// <summary>
    /// Set when decoded content arrives and cleared when the scan request answers; TakePhotoClick
    /// does nothing while it is set.
    /// </summary>
    private bool isDoingQR = false;
    private bool mCloseAR = false;
    /// <summary>
    /// Set in Start when the previous scene raised GotoScanFromAccount; it makes BackNextScene
    /// return to the main scene instead of going one step back.
    /// </summary>
    private bool isFromAccountScene = false;

    private UniWebView mWebView;

    /// <summary>
    /// Phases of the slide animation driven by Update. The resting states are the initial one and
    /// AlertPanelStatInScreen; button handlers start a phase and Update advances it to the next.
    /// </summary>
    private enum AnimationState
    {
        ContainerButtonStayInitPostin = -1,
        ContainerButtonIsLeaveScreen = 0,
        ContainerButtonIsEnterScreen = 1,
        AlertPanelStatInScreen = 2,
        AlertPanelIsEnterScreen = 3,
        AlertPanelIsLeaveScreen =4
    }
    private AnimationState CurrentState = AnimationState.ContainerButtonStayInitPostin;

    //初始化程序,关闭各个部件
    void Start()
    {
        // The flag is cleared right after reading, so it applies only to this one entry into the
        // scene.
        int gotoFromAccount = PlayerPrefs.GetInt("GotoScanFromAccount");
        if (gotoFromAccount == 1) {
            isFromAccountScene = true;
            PlayerPrefs.SetInt("GotoScanFromAccount", 0);
        }

        // When the reset flag is set, the code that ActiveToyButtonClick saved under
        // KeyScanQRCodeConetent is submitted again without a camera scan.
        int keyScanSceneNeedReset = PlayerPrefs.GetInt("KeyScanSceneNeedReset");
        string qrCode = PlayerPrefs.GetString("KeyScanQRCodeConetent");
        if (keyScanSceneNeedReset == 1)
        {
            Scan(qrCode);
        }


        m_CanvasIOS.gameObject.SetActive(false);

        if (e_qrController != null)
        {
            // Decoded camera content arrives through qrScanFinished.
            e_qrController.e_QRScanFinished += this.qrScanFinished;
        }

        if(PlayerPrefs.GetInt("KeyEnableQRScanOnly") == 1) {
            mCloseAR = true;
            PlayerPrefs.SetInt("KeyEnableQRScanOnly", 0);
        }

        // Cleared at the end of Start so that a later load of the scene does not repeat the saved
        // scan.
        PlayerPrefs.SetInt("KeyScanSceneNeedReset", 0);
    }

    private void test() {
    }

    void Update()
    {
        #region
        time += Time.deltaTime;
        if (time > 10)
        {
            ARMode = true;
        }
        if (ARMode && !isDoingAR && !mCloseAR)
        {
            #region AR功能被关闭
            #endregion
        }
        #endregion
        // Each phase moves a quarter of the remaining distance per frame and checks the position
        // read before the move. From offsetMax.x 0 toward 356, the values read are 0, 89, 155.75
        // and so on. The value first truncates to 355 on about the 22nd frame, once the gap is
        // under 1. The checks are separate ifs, so the next phase also runs in the frame where the
        // state switches.
        if (CurrentState == AnimationState.ContainerButtonIsLeaveScreen)
        {
            // 计算第一部分：container离开屏幕动画
            // OffsetMax
            float maxX = containerButton.GetComponent<RectTransform>().offsetMax.x;
            float maxY = containerButton.GetComponent<RectTransform>().offsetMax.y;
            containerButton.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(maxX, 356, 0.25f), maxY);

            // 到达目标位置区域
            if ((int)maxX == 355)
            {
                CurrentState = AnimationState.AlertPanelIsEnterScreen;
            }
        }
        // The cast truncates toward zero, so any x in (-350, -349] reads as -349. Coming from 0,
        // the first value within 1 of the target ends the phase.
        if (CurrentState == AnimationState.AlertPanelIsEnterScreen)
        {
            // 计算第二部分：alert进入屏幕动画
            float anchorX = AlertPanel.GetComponent<RectTransform>().anchoredPosition.x;
            float anchorY = AlertPanel.GetComponent<RectTransform>().anchoredPosition.y;
            AlertPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Lerp(anchorX, -350, 0.25f), anchorY);

            // 到达目标位置区域
            if ((int)anchorX == -349)
            {
                CurrentState = AnimationState.AlertPanelStatInScreen;
            }
        }
        // Reverse slide of the alert toward x 0, started by KnownButtonClick. Any x in (-2, -1]
        // truncates to -1, and because each step keeps 75% of the gap, at least one frame lands in
        // that band.
        if (CurrentState == AnimationState.AlertPanelIsLeaveScreen)
        {
            float anchorX = AlertPanel.GetComponent<RectTransform>().anchoredPosition.x;
            float anchorY = AlertPanel.GetComponent<RectTransform>().anchoredPosition.y;
            AlertPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.Lerp(anchorX, 0, 0.25f), anchorY);

            if ((int)anchorX == -1)
            {
                CurrentState = AnimationState.ContainerButtonIsEnterScreen;
            }
        }
        // Slides the container back to offsetMax.x 0. Any x in [1, 2) truncates to 1 and ends the
        // animation in the initial resting state.
        if (CurrentState == AnimationState.ContainerButtonIsEnterScreen)
        {
            // 计算第一部分：container进入屏幕动画
            // OffsetMax
            float maxX = containerButton.GetComponent<RectTransform>().offsetMax.x;
            float maxY = containerButton.GetComponent<RectTransform>().offsetMax.y;
            containerButton.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(maxX, 0, 0.25f), maxY);

            // 到达目标位置区域
            if ((int)maxX == 1)
            {
                CurrentState = AnimationState.ContainerButtonStayInitPostin;
            }
        }
    }

    /// <summary>
    /// Handler for the decoder's finished event. The byte array is not used, and empty text starts
    /// no request.
    /// </summary>
    void qrScanFinished(string dataText, byte[] b)
    {
        isDoingQR = true;
        if(!string.IsNullOrEmpty(dataText)) {
            Scan(dataText);
        }
    }
        
    /// <summary>
    /// Public counterpart of qrScanFinished for content delivered by method name from outside the
    /// scene; it follows the same path.
    /// </summary>
    public void RecieveScanContentFromNative(string qrCode) {
        isDoingQR = true;
        if(!string.IsNullOrEmpty(qrCode)) {
            Scan(qrCode);
        }
    }

    public void RecieveToyImageFromNative(string imgString) {
        
    }

    /// <summary>
    /// Restarts the timer that Update counts toward AR mode; it is called wherever scanning
    /// restarts.
    /// </summary>
    private void resetARMode() {
        ARMode = false;
        isDoingAR = false;
        time = 0;
    }

    public void Scan(string content)
    {
        // A failed request shows its error; closing the dialog restarts decoding.
        QRScanModel.Scan(content, (QRScanBean data, ErrorBean err) =>
            {
                if (data != null)
                {
                    if (data.result != null)
                    {
                        m_resultBean = data.result;
                    }
                    
                    // TakePhotoClick stays blocked until this point.
                    isDoingQR = false;
                    SolveScanResult(data);
                }
                else if (err != null)
                {
                    isDoingQR = false;
                    e_qrController.StopWork();
                    DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), err.errMsg, OnCloseDialog);
                }

            });
    }

    private void SolveScanResult(QRScanBean data)
    {
        // Parameters for the event sent after the switch. Unknown content, invalid T codes and
        // unlisted types send the event with an empty dictionary.
        Dictionary<string, object> parameterKeyValues = new Dictionary<string, object>();
        switch (data.type)
        {
            case SCAN_UNKNOW_CONTENT:  //不合法的二维码
                e_qrController.StopWork();
                DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "请扫描玩具相关的二维码", OnCloseDialog);
                break;
            case SCAN_P_CODE:  // p码
                parameterKeyValues.Add("二维码码类型", "P码");
                parameterKeyValues.Add("P码产品", data.result.productName);
                SolvePCode(data);
                break;
            case SCAN_T_CODE:  // t码
                // Parameters are added only for a valid T code; SolveTCode handles the invalid
                // one.
                if(data.result.isValidate) {
                    parameterKeyValues.Add("二维码码类型", (data.result.activate) ? "T码-已绑定玩具" : "T码-新玩具");
                    parameterKeyValues.Add("T码商品", data.result.goodsName);
                }
                SolveTCode(data);
                break;
            case SCAN_TOP_V_CODE:  // 顶层v码
                parameterKeyValues.Add("二维码码类型", "上层V码");
                SolveTopVCode(data);
                break;
            case SCAN_BOTTON_V_CODE:  // 底层v码
                parameterKeyValues.Add("二维码码类型", "下层V码");
                SolveBottonVCode(data);
                break;
            case SCAN_OLD_PRODUCT_CODE:  // 产品码
                parameterKeyValues.Add("二维码码类型", "其他二维码");
                SolveOldCode(data);
                break;
        }

        // Sent once for every successful response, whichever branch ran.
        UmengConn.UmengMutilStaticstic("Dplus_SweepCodeId", parameterKeyValues);
    }

    /// <summary>
    /// Shared close action for the error dialogs. It restarts and resets the decoder, then the AR
    /// timer, so scanning resumes from a clean state.
    /// </summary>
    private void OnCloseDialog()
    {
        e_qrController.RestartWork();
        e_qrController.Reset();

        resetARMode();
    }

    /// <summary>
    /// Type 5 codes open their result URL in an in-app web view.
    /// </summary>
    private void SolveOldCode(QRScanBean data)
    {
        if (data != null && data.result != null)
        {
            InitWebView();
            UpdateWebView(data.result.url);
        }
    }

    private void  UpdateWebView(string playUrl)
    {
        // A null or empty URL falls back to a fixed site address.
        string site = string.IsNullOrEmpty(playUrl) ? "http://www.toyhome.example" : playUrl;
        if (mWebView != null) {
            mWebView.url = site;
            mWebView.Load();
        } else {
            Debug.Log("失败状态");
        }

    }

    /// <summary>
    /// Creates a new web view on each call and hooks the load callback; the view is shown only
    /// after a successful load.
    /// </summary>
    private void InitWebView() {
        mWebView = WebView.InitWebView(100, 0, 0, 0);
        mWebView.OnLoadComplete += OnLoadComplete;
    }

    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        if(success)
        {
            webView.Show();
        }else {
            Debug.LogError("Something wrong in web view loading: " + errorMessage);
            
        }
    }

    private void SolveBottonVCode(QRScanBean data)
    {
        DisableAllCanvansGameObject();
        VBottom_Canvas.gameObject.SetActive(true);
        // firstTime is in milliseconds; dividing by 1000 gives seconds for TimeTransform, so
        // 1500000000000 becomes 1500000000.
        string date = TimeTransform.ToStringTime((long)(data.result.firstTime / 1000));
        QueryText.text = "该防伪码已经被查询过了，第一次查询的时间是" + date + "\n如果你首次查询时间与上述时间不符，请留意该产品可能是假冒产品";
    }

    private void SolveTopVCode(QRScanBean data)
    {
        DisableAllCanvansGameObject();
        VTop_Canvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// An invalid T code only shows a dialog. A valid one hides the scan UI and branches on
    /// activation. A toy owned by another user shows the owner's name and picture. One owned by the
    /// current user leaves the scene. One not yet activated offers activation.
    /// </summary>
    private void SolveTCode(QRScanBean data)
    {
        if(!data.result.isValidate) {
            e_qrController.StopWork();
            DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), "二维码不合法", OnCloseDialog);
            return;
        } 
        DisableAllCanvansGameObject();
        if (data.result.activate)
        {
            // userId defaults to -1 when none is stored, so for such a user any activated toy
            // counts as someone else's.
            if (data.result.userId != PlayerPrefs.GetInt("userId", -1)) {
                Active_Result_Canvas.gameObject.SetActive(true);
                // m_resultBean holds the result that Scan cached from this same response.
                string nickName = m_resultBean.nickName;
                ResultText.text = "<color=white>该物品已经被激活, 它</color>\n<color=white>属于【" + nickName + "】</color> \n<color=white>你可以直接在小天马</color>\n<color=white>这里买回家哦!</color>";
                UnityImageLoader.ImageLoader.GetInstance().Display(ActiveResultImage, m_resultBean.pic);
            } else {
                // 直接去取界面
                if (data.result.hasBundle) {
                    // With a bundle, the ids are saved and the main scene opens; otherwise the
                    // account scene opens on LoginedSelect.
                    GoBackMainScene();
                } else {
                    SceneStateCtrl.instance.ShowAccountManagerScene("LoginedSelect");
                }
            }
        }
        else
        {
            Active_Toy_Canvas.gameObject.SetActive(true);
            UnityImageLoader.ImageLoader.GetInstance().Display(ActiveToyImage, m_resultBean.pic);
        }
    }

    private void SolvePCode(QRScanBean data)
    {
        if (data.result != null)
        {
            // Stored under KeyIPId, the same key GoBackMainScene and the AR path write. Camera and
            // decoder are then stopped before returning to main.
            PlayerPrefs.SetInt("KeyIPId", data.result.productId);
        }
        if (e_qrController != null)
        {
            e_qrController.e_DeviceController.StopWork();
            e_qrController.StopWork();
        }
        //退回到主界面
        SceneStateCtrl.instance.PopToMain();
    }

    /// <summary>
    /// Saves the cached product and goods ids when a result exists, stops capture, then returns to
    /// main. With no cached result, the ids stored earlier stay.
    /// </summary>
    public void GoBackMainScene()
    {
        if (m_resultBean != null)
        {
            PlayerPrefs.SetInt("KeyIPId", m_resultBean.productId);
            PlayerPrefs.SetInt("KeySkuId", m_resultBean.goodsId);
        }
        if (e_qrController != null)
        {
            e_qrController.e_DeviceController.StopWork();
            e_qrController.StopWork();
        }
        SceneStateCtrl.instance.PopToMain();
    }

    /// <summary>
    /// Leaves the scan scene: to main when entered from the account scene, otherwise one step back.
    /// </summary>
    public void BackNextScene()
    {
        if (e_qrController != null) {
            e_qrController.e_DeviceController.StopWork();
            e_qrController.StopWork();
        }
        
        if (isFromAccountScene) {
            SceneStateCtrl.instance.PopToMain();
        } else {
            SceneStateCtrl.instance.Back();
        }
    }
        
    /// <summary>
    /// Stops camera and decoder, and hides the camera object and every result canvas. Callers then
    /// enable the one canvas they need, as NextButtonClick does with the scan canvas.
    /// </summary>
    private void DisableAllCanvansGameObject()
    {
        if (e_qrController != null)
        {
            e_qrController.e_DeviceController.StopWork();
            e_qrController.StopWork();
        }
        
        e_qrController.e_DeviceController.gameObject.SetActive(false);
        Scan_Canvas.gameObject.SetActive(false);
        Active_Toy_Canvas.gameObject.SetActive(false);
        VTop_Canvas.gameObject.SetActive(false);
        VBottom_Canvas.gameObject.SetActive(false);
        Active_Success_Canvas.gameObject.SetActive(false);
        Active_Result_Canvas.gameObject.SetActive(false);
    }
    #region 按钮事件
    /// <summary>
    /// Official accounts activate the scanned code at once. Other accounts get an info prompt, and
    /// the code is kept so that Start can submit it again when the scene loads with the reset flag.
    /// </summary>
    public void ActiveToyButtonClick()
    {
        int userId = PlayerPrefs.GetInt("userId");
        UserInfo userInfo = AccountManager.Instance.userInfo;
        // 如果当前账号是官方，则改账号直接可以激活
        if (userInfo.isOfficial)
        {
            QRScanModel.ActiveToy(m_resultBean.code, userId, (bool result, int propertyId, ErrorBean bean) =>
                {
                    if (bean == null)
                    {
                        Active_Toy_Canvas.gameObject.SetActive(false);
                        Active_Success_Canvas.gameObject.SetActive(true);
                        UnityImageLoader.ImageLoader.GetInstance().Display(ActiveSuccessImage, m_resultBean.pic);
                    }
                    else
                    {
                        // The error dialog's close action does nothing, so the activation canvas
                        // stays up for another try.
                        DialogAlert.Show(Resources.Load("Prefabs/SingleBtnDialog"), bean.errMsg, () => { });
                    }
                });
        } else {
            PlayerPrefs.SetString("KeyScanQRCodeConetent", m_resultBean.code);

            UnityEngine.Object obj = Resources.Load("Prefabs/CompleteInfoAlert");
            m_infoAlert = Instantiate(obj) as GameObject;
            Transform t = m_infoAlert.transform;
            t.SetParent(Active_Toy_Canvas.gameObject.transform);
            t.localPosition = Vector3.zero;
            // Starts at zero scale and grows to full size over 0.5 seconds; with a single loop,
            // the yoyo never reverses.
            t.localScale = Vector3.zero;
            t.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

            t.DOScale(new Vector3(1, 1, 1), 0.5f).SetLoops(1, LoopType.Yoyo);

        }
    }
    
    /// <summary>
    /// Each of the three help buttons fills the alert with its own texts and picture, then starts
    /// the slide that moves the buttons out and the alert in.
    /// </summary>
    public void VerifyButtonClick()
    {
        AlertTitle.text = "扫描防伪标签二维码";
        AlertMessage.text = "第一步：\n取出玩具包装盒，在包装盒内层，找到防伪标签。";
        AlertBottomMsg.text = "第二步：\n用手机摄像头对准防伪标签二维码，完成扫码。";
        TipsText.text = "记得是包装盒的内层哟";
        AlertImage.sprite = Resources.Load("UI/QRScan/verify_scan", typeof(Sprite)) as Sprite;

        CurrentState = AnimationState.ContainerButtonIsLeaveScreen;
    }

    public void ToyButtonClick()
    {
        AlertTitle.text = "扫描玩具二维码";
        AlertMessage.text = "第一步：\n取出玩具，找到玩具上的二维码。";
        AlertBottomMsg.text = "第二步：\n用手机摄像头对玩具上的二维码，完成扫码。";
        TipsText.text = "试试玩具的底部";
        AlertImage.sprite = Resources.Load("UI/QRScan/toy_scan", typeof(Sprite)) as Sprite;

        CurrentState = AnimationState.ContainerButtonIsLeaveScreen;
    }

    public void ToyBoxButtonClick()
    {
        AlertTitle.text = "扫描包装盒二维码";
        AlertMessage.text = "第一步：\n取出玩具包装盒，在包装盒上找到二维码。";
        AlertBottomMsg.text = "第二步：\n用手机摄像头对准包装盒上的二维码，完成扫码。";
        TipsText.text = "试试找找包装盒背面";
        AlertImage.sprite = Resources.Load("UI/QRScan/box_scan", typeof(Sprite)) as Sprite;

        CurrentState = AnimationState.ContainerButtonIsLeaveScreen;
    }

    public void KnownButtonClick()
    {
        // Starts the reverse slide: the alert goes out, then the buttons come back.
        CurrentState = AnimationState.AlertPanelIsLeaveScreen;
    }
    public void BuyButtonClick()
    {
        // Uses the cached result, so it needs a prior successful scan.
        Application.OpenURL(m_resultBean.purchaseUrl);
    }
    /// <summary>
    /// Returns from a result canvas to live scanning. DisableAllCanvansGameObject hides the camera
    /// object and scan canvas, so they are re-enabled afterwards, and then the decoder restarts.
    /// </summary>
    public void NextButtonClick()
    {
        resetARMode();
        DisableAllCanvansGameObject();
        e_qrController.e_DeviceController.gameObject.SetActive(true);
        Scan_Canvas.gameObject.SetActive(true);
        e_qrController.RestartWork();
        e_qrController.Reset();
    }
    /// <summary>
    /// Sends a camera frame for image recognition; it is skipped while a QR request is in progress.
    /// </summary>
    public void TakePhotoClick() {
        if(isDoingQR) {
            return;
        }

        isDoingAR = true;

        WebCamTexture texture = e_qrController.e_DeviceController.cameraTexture;

        // Crops a centered square as tall as the frame. For a 1280x720 frame, x = (1280 - 720) / 2
        // = 280, giving a 720x720 block.
        Texture2D photo = new Texture2D(texture.height, texture.height);
        int x = (texture.width - texture.height) / 2;
        int y = 0;

        photo.SetPixels(texture.GetPixels(x, y, texture.height, texture.height));
        photo.Apply();  

        byte[] bytes = photo.EncodeToJPG();

        // Three outcomes on success. A forced stop shows the error prompt and sets the main-scene
        // AR flag. A non-empty list saves the first match and leaves for main. An empty list
        // restarts scanning. A request error shows the same prompt without setting the flag.
        QRScanModel.UploadARImage(bytes, (ARListBean<ARResultBean> listBean, string dataString, ErrorBean errorBean) => {
            if (errorBean == null) {
                if (listBean.isForceStop) {
                    UnityEngine.Object obj = Resources.Load("Prefabs/ARError");
                    e_qrController.StopWork();
                    GameObject go = Instantiate(obj) as GameObject;
                    Transform t = go.transform;
                    ARError err = go.GetComponent<ARError>();
                    // Retry frees the prompt and the photo, then restarts the decoder and the AR
                    // timer.
                    err.action = (Button bt) => {
                        Debug.Log("继续尝试");
                        Destroy(go);
                        Destroy(photo);
                        e_qrController.RestartWork();
                        e_qrController.Reset();

                        resetARMode();
                    };
                    // The preview uses the lower-left 299x299 pixels of the photo, so the frame
                    // height must be at least 299 pixels.
                    err.SetImage(Sprite.Create(photo, new Rect(0, 0, 299, 299), new Vector2(0.5f, 0.5f)));
                    t.SetParent(Scan_Canvas.gameObject.transform);
                    t.localPosition = Vector3.zero;
                    t.localScale = Vector3.one;

                    PlayerPrefs.SetInt("KeyMainStartARMode", 1);
                } else if (listBean.list.Count > 0) {
                    //发数据通知，进入首页执行AR动画
                    ARResultBean bean = listBean.list[0];
                    UmengConn.UmengSingleStatistic("Dplus_ARScanId");
                    PlayerPrefs.SetInt("KeyMainStartARMode", 1);
                    PlayerPrefs.SetInt("KeyIPId", bean.productId);
                    PlayerPrefs.SetInt("KeySkuId", bean.goodsId);
                    // The whole response text is stored along with the ids of the first match.
                    PlayerPrefs.SetString("KeyMainARListBean", dataString);

                    if (e_qrController != null) {
                        e_qrController.StopWork();
                    }
                    // The photo texture is destroyed on each path that no longer needs it; on the
                    // error paths, the retry action does this.
                    Destroy(photo);

                    SceneStateCtrl.instance.PopToMain();
                } else {
                    Destroy(photo);
                    resetARMode();
                    //未扫描到，自己再请求最新数据
                    e_qrController.RestartWork();
                    e_qrController.Reset();
                }
            }
            else
            {
                e_qrController.StopWork();
                UnityEngine.Object obj = Resources.Load("Prefabs/ARError");
                GameObject go = Instantiate(obj) as GameObject;
                Transform t = go.transform;
                ARError err = go.GetComponent<ARError>();
                err.action = (Button bt) => {
                    Debug.Log("继续尝试");
                    Destroy(go);
                    Destroy(photo);
                    e_qrController.RestartWork();
                    e_qrController.Reset();

                    resetARMode();
                };
                err.SetImage(Sprite.Create(photo, new Rect(0, 0, 299, 299), new Vector2(0.5f, 0.5f)));
                t.SetParent(Scan_Canvas.gameObject.transform);
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;
            }
        });
    }
    public void CompleteInfoClick() {
        // PlayerPrefs.Save writes the flag to disk before the scene change.
        PlayerPrefs.SetInt("RegistOrComplete", 2);
        PlayerPrefs.Save();
        SceneStateCtrl.instance.ShowAccountManagerScene("CompleteAccountInfo_QRScanScene");
    }
    public void LoginClick() {
        SceneStateCtrl.instance.ShowAccountManagerScene("LoginOtherAccount_QRScanScene");
    }
    public void CloseAlert()
    {
        // Destroys the prompt made by ActiveToyButtonClick.
        DestroyObject(m_infoAlert);
    }
    #endregion
}
