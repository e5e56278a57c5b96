/*
 * Animates a screenshot card and shares it. ShowPhoto flies the card in, AfterShow settles it, a
 * click enlarges it with share buttons, ClosePhoto returns it, and Share saves a JPG and hands it
 * to the Android send intent. showSeq is non-null only while the fly-in is running. openCloseSeq
 * is non-null from the moment the card opens until its close animation finishes, and clicks are
 * ignored during that time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class PhotoScript:MonoBehaviour,IPointerClickHandler{
    public Action<bool> PhotoShowedEvent;
    [SerializeField]
    Image forFadeImage,screenShotImage;
    [SerializeField]
    Text textPhoto;    
    [SerializeField]
    CanvasGroup shareButtons,bonusInfoText;
    CanvasGroup canvasGroup;
    Transform myTransform;
    Sequence showSeq,openCloseSeq;
    ConversionButton conversionButton;
    Vector3 baseLocalPostion;
    Texture2D textureShare;
    string shareText;
    private void Awake(){
        myTransform=transform;
        baseLocalPostion=myTransform.localPosition;
        canvasGroup=GetComponent <CanvasGroup>();
        conversionButton=GetComponent<ConversionButton>();
        canvasGroup.alpha=0;
    }
    /// <summary>
    /// Set on the first Share so the price window is scheduled only once per instance.
    /// </summary>
    bool ShareClicked;
    /// <summary>
    /// Starts at ten times scale, black and faded out, then over 0.6 s shrinks to scale 1, fades in
    /// and spins from 359 to -25 degrees (384 degrees of turn). On completion the fade overlay
    /// clears over one second and AfterShow fixes the final state.
    /// </summary>
    public void ShowPhoto(Sprite newScreen,Texture2D texturForShare){
        screenShotImage.sprite=newScreen;
        textureShare=texturForShare;
        showSeq=DOTween.Sequence();
        myTransform.localScale=Vector3.one*10;
        screenShotImage.color=forFadeImage.color=Color.black;
        myTransform.localEulerAngles=new Vector3(0,0,359);
        canvasGroup.alpha=0;
        showSeq.Append(myTransform.DOScale(1,0.6f));
        showSeq.Join(DOVirtual.Float(359,-25,0.6f,value=>{
            myTransform.localEulerAngles=new Vector3(0,0,value);
        }));
        showSeq.Join(canvasGroup.DOFade(1,0.6f));
        showSeq.SetUpdate(true).SetEase(Ease.Linear);
        showSeq.OnComplete(()=>{
            forFadeImage.DOFade(0,1f).SetUpdate(true); 
            AfterShow();  
        });
    }
    /// <summary>
    /// Skips the fly-in: Kill(true) completes showSeq, which runs its OnComplete and so AfterShow.
    /// </summary>
    public void HardShowPhoto(Sprite newScreen, Texture2D texturForShare)
    {
        screenShotImage.sprite = newScreen;
        textureShare = texturForShare;
        if(showSeq==null)AfterShow();
        showSeq.Kill(true);
    }

    /// <summary>
    /// Puts the card in its resting pose, matching the end of the fly-in, and enables input and the
    /// conversion button. Clearing showSeq marks the fly-in as done.
    /// </summary>
    private void AfterShow()
    {
        screenShotImage.color = Color.white;
        myTransform.localScale = Vector3.one;
        myTransform.localEulerAngles = new Vector3(0, 0, -25);
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        conversionButton.enabled = true;
        showSeq=null;
    }

    public void SetShareText(string shareText){
        this.shareText=shareText;
    }
    /// <summary>
    /// A click opens the card only when no open or close sequence exists, so taps during the
    /// animation or while open are ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData){
        if(openCloseSeq==null){
            GameUIController.current.OpenPhoto();
            OpenPhoto();
        }
    }
    /// <summary>
    /// Acts only when the card is open. It disables the buttons' raycasts at once, replaces the
    /// open sequence, and animates back to scale 1, -25 degrees and the stored position.
    /// openCloseSeq is cleared only when the close animation ends.
    /// </summary>
    public void ClosePhoto(){
        if(openCloseSeq!=null){
            bonusInfoText.blocksRaycasts=false;
            if(bonusInfoText.gameObject.activeInHierarchy){
                bonusInfoText.DOFade(0,0.3f).SetUpdate(true);
            }
            shareButtons.blocksRaycasts=false;
            openCloseSeq.Kill(false);
            openCloseSeq=DOTween.Sequence();
            openCloseSeq.SetUpdate(true);
            openCloseSeq.Append(myTransform.DOScale(1,0.5f));
            openCloseSeq.Join(myTransform.DOLocalRotate(Vector3.zero.SetZ(-25),0.5f));
            openCloseSeq.Join(myTransform.DOLocalMove(baseLocalPostion,0.5f));            
            openCloseSeq.Join(shareButtons.DOFade(0,0.1f));            
            openCloseSeq.Join(textPhoto.DOFade(1,0.3f));            
            openCloseSeq.OnComplete(()=>{
                openCloseSeq=null;
                conversionButton.enabled=true;
            });
        }
        
    }
    /// <summary>
    /// Reports the scene build index minus 3 (index 5 reports 2). The card grows to 3.2 times scale
    /// at the centre, unrotated, while the caption hides and the share buttons appear.
    /// </summary>
    private void OpenPhoto(){
        Analitics.SharePhotoTap(SceneManager.GetActiveScene().buildIndex-3);
        conversionButton.enabled = false;
        openCloseSeq=DOTween.Sequence();
        // Without auto-kill the finished sequence stays referenced, so openCloseSeq remains
        // non-null and marks the card as open for ClosePhoto and OnPointerClick.
        openCloseSeq.SetAutoKill(false);
        openCloseSeq.SetUpdate(true);
        openCloseSeq.Append(myTransform.DOScale(3.2f,0.5f));
        openCloseSeq.Join(myTransform.DOLocalRotate(Vector3.zero,0.5f));
        openCloseSeq.Join(myTransform.DOLocalMove(Vector3.zero,0.5f));
        openCloseSeq.Join(textPhoto.DOFade(0,0.1f));
        openCloseSeq.Join(shareButtons.DOFade(1,0.3f));
        // Share buttons take input only after the zoom ends. Bonus text becomes clickable only
        // after its own fade-in, and only if it is active.
        openCloseSeq.OnComplete(()=>{
            shareButtons.blocksRaycasts=true;
            bonusInfoText.blocksRaycasts=false;
            if(bonusInfoText.gameObject.activeInHierarchy){
                bonusInfoText.DOFade(1,0.3f).SetUpdate(true)
                .OnComplete(()=>{bonusInfoText.blocksRaycasts=true;});
            }
        });
    }
    /// <summary>
    /// The coroutine is started by name, so its method name must stay ShareProcess. The price
    /// window opens 2 s after the first share only.
    /// </summary>
    public void Share(){
        StartCoroutine("ShareProcess");
        bonusInfoText.gameObject.SetActive(false);
        if (!ShareClicked)
        {
            DOVirtual.DelayedCall(2, () => GameUIController.current.getPriceWindow.OpenWindow(0.5f));
        }
        ShareClicked = true;
    }
    /// <summary>
    /// Copies a texture through the GPU. It blits into a temporary RenderTexture and reads that
    /// back into a new readable Texture2D of the same size.
    /// </summary>
    public Texture2D CopyNativeTexture(Texture2D texture)
    {
        RenderTexture rt = null;
        Texture2D t2d = new Texture2D(texture.width, texture.height);//Create new texture2D to document for required dimensions
        if (texture != null)
        {
            rt = new RenderTexture(texture.width, texture.height, 0);//Create temporary RenderTexture
            var prev = RenderTexture.active;//Save currenttly active RenderTexture
            RenderTexture.active = rt;//Make new RenderTexture active
            Graphics.Blit(texture, rt);//Draw document to temporary RenderTexture
            // ReadPixels reads from RenderTexture.active, which is why rt is made active before
            // this call.
            t2d.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);// read new texture pixels to temporary txure2d
            t2d.Apply();
            RenderTexture.active = prev;// restore the previous RenderTexture
            Destroy(rt);// free the temporary RenderTexture
        }
        return t2d;//return result
    }

    /// <summary>
    /// Waits for the end of the frame, encodes a JPG copy of textureShare into persistentDataPath,
    /// and polls once per frame until the file exists. It then builds an ACTION_SEND intent with
    /// the translated subject, shareText and a file URI, starts it from Unity's current activity,
    /// and frees the copy.
    /// </summary>
    IEnumerator ShareProcess(){
        yield return new WaitForEndOfFrame();
        Texture2D screenTexture =CopyNativeTexture(textureShare);
        byte[] dataToSave = screenTexture.EncodeToJPG();
        string destination=Path.Combine(Application.persistentDataPath, "SPScreenshot.jpg");
        File.WriteAllBytes(destination,dataToSave);
        while (true)
        {
            if (File.Exists(destination))
            {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                
                AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", destination);
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), Translator.Translate("shareTitle"));
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        Destroy(screenTexture); // get rid of the temporary texture.
    }

    /// <summary>
    /// Drops the sprite and texture references when the object goes away.
    /// </summary>
    public void OnDestroy()
    {
        screenShotImage.sprite = null;
        textureShare = null;
    }
}
