using UnityEngine;
using System;

/// <summary>
/// Shared show and close for pop-ups: banner, blur background and slide-out on close.
/// </summary>
public abstract class WindowBase : MonoBehaviour {

    #region loader
    public abstract WindowType windowType { get; }
    public float timeMoveClose = 0.25f;
    /// <summary>
    /// blur background
    /// </summary>
    public SpriteRenderer background;
    /// <summary>
    /// màn hình HIỆN TẠI
    /// </summary>
    public GameObject mainWindow;
    #endregion
    #region binder
    private Action _finishClose;

    // Use this for initialization
    void Start() {

    }
    public virtual void Show() {

        MonoSingleton<GoogleAds_KoP>.Instance.ShowBanner();
        this.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
        // Blurring goes through the manager, which may skip it; see BlurMainCamera.
        MonoSingleton<WindowManager>.Instance.BlurMainCamera(true);
    }
    public void FinishShow() {        
    }

    public virtual  void Close(Action callBack) {
        background.gameObject.SetActive(false);
        ////Đang ẩn thì ẩn tiếp banner đi /Vì khi nào các cưa sổ tắt thì mới show banner lại
        MonoSingleton<GoogleAds_KoP>.Instance.HideBanner();
        // Stored so FinishClose, called by iTween when the slide ends, can run it.
        _finishClose = callBack;
        Debug.Log("Đóng cửa số "+windowType);
        // Slides the window up to y 10; it is moved back to y 0 in FinishClose so the next Show
        // starts in place.
        iTween.MoveTo(this.gameObject, iTween.Hash("y",10, "time", timeMoveClose, "oncomplete", "FinishClose"));
       
    }
    public void FinishClose() {
        // With a null callback the window is left active and the camera stays blurred.
        if (_finishClose != null) {
            this.gameObject.SetActive(false);
            MonoSingleton<WindowManager>.Instance.BlurMainCamera(false);
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            _finishClose();
        }
    }
    #endregion
}
