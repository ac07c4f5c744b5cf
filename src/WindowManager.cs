/*
 * Owns every popup window as a singleton. Prefabs are indexed by their own windowType,
 * instantiated on the first Load under this object, and cached in _windowControllers, so later
 * loads return the same instance. All three arrays are indexed by (int)WindowType, so each window
 * type value must be below WINDOW_MAX (12). Start builds the prefab index and preloads the PLACE
 * and WIN windows hidden.
 */
using UnityEngine;
using System;

public class WindowManager : MonoSingleton<WindowManager> {
    public UICamera[] OtherCameras;
    public UICamera UICameraWindow;
    public const int WINDOW_MAX = 12;
    public GameObject[] _windowPrefabs = new GameObject[WINDOW_MAX];
    /// <summary>
    /// Prefab lookup by (int)WindowType, filled in Start; a type with no prefab stays null, and
    /// Load logs an error and returns null for it.
    /// </summary>
    GameObject[] _windowPrefabByIds = new GameObject[WINDOW_MAX]; //all window come from prefab
   public WindowBase[] _windowControllers = new WindowBase[WINDOW_MAX];
    public void BlurMainCamera(bool isBlur) {
        if (this.gameObject.transform.childCount > 0)
            return;
        // Blurring disables each other camera and enables its sprite renderer if it has one;
        // unblurring reverses both, and the window camera is switched the opposite way.
        foreach (UICamera o in OtherCameras) {
            if (o.GetComponent<SpriteRenderer>() != null)
            o.GetComponent<SpriteRenderer>().enabled = isBlur;
            o.enabled = !isBlur;
        }
        UICameraWindow .enabled = isBlur;
    }
    void Awake() {
        // A fresh array means nothing assigned in the inspector counts as loaded, since IsLoad
        // only checks for non-null entries.
        _windowControllers = new WindowBase[WINDOW_MAX];

    }
    // Use this for initialization
    void Start() {
      
        for (int i = 0; i < WINDOW_MAX; ++i) {
            _windowPrefabByIds[i] = null;
            _windowControllers[i] = null;
        }
        for (int i = 0; i < _windowPrefabs.Length; ++i) {
            if (_windowPrefabs[i] != null) {
                WindowBase windowController = _windowPrefabs[i].GetComponent<WindowBase>();
                if (windowController != null) {
                    // A prefab's position in _windowPrefabs does not matter, because its
                    // windowType picks the slot; a later prefab with the same type replaces an
                    // earlier one.
                    _windowPrefabByIds[(int)windowController.windowType] = _windowPrefabs[i];
                    Debug.Log("[WindowManager] Prefab: " + windowController.windowType);
                }

            }
        }
        Debug.Log("Load WindowPlace + Win");
        // These two windows exist, hidden, before anything shows them; this relies on the index
        // loop above having run.
        var window = Load<WindowPlace>(WindowType.PLACE);
        window.gameObject.SetActive(false);
        var windowWin = Load<WindowWin>(WindowType.WIN);
        windowWin.gameObject.SetActive(false);

    }
    public bool IsLoad(WindowType windowId) {
        return (_windowControllers[(int)windowId] != null);
    }
    public bool IsShow(WindowType windowId) {
        if (IsLoad(windowId) && _windowControllers[(int)windowId] != null) {
            return _windowControllers[(int)windowId].gameObject.activeSelf;
        }
        return false;
    }
    /// <summary>
    /// Hides the window directly, without WindowBase's close animation or its callback.
    /// </summary>
    public void Close(WindowType windowId) {
        if (IsShow(windowId)) {
            _windowControllers[(int)windowId].gameObject.SetActive(false);
        }

    }
    public int ActivatedWindowLength() {
        int count = 0;
        foreach (WindowBase o in _windowControllers) {
            if (o != null && o.gameObject.activeSelf) {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Returns the cached instance cast to T, or null when T does not match. The cache holds the
    /// WindowBase component, so each prefab needs one.
    /// </summary>
    public T Load<T>(WindowType windowId) where T : class {
        if (IsLoad(windowId)) {
            Debug.Log("[WindowManager]: window already loaded");
            return _windowControllers[(int)windowId] as T;
        }

        GameObject prefab = _windowPrefabByIds[(int)windowId];
        if (prefab == null) {
            Debug.LogError("[WindowManager] : window's prefab does not exists. ID = " + windowId);
            return null;
        }

        GameObject instance = (GameObject)Instantiate(prefab);
        instance.transform.parent = this.transform;
        instance.layer = this.gameObject.layer;
        instance.transform.localPosition = new Vector3(0, 0, -5);
        instance.transform.localScale = Vector3.one;
        _windowControllers[(int)windowId] = instance.GetComponent<WindowBase>();
        Debug.Log("[WindowManager] : Loaded " + windowId.ToString()+" "+(int)windowId);
        return instance.GetComponent(typeof(T)) as T;
    }
    /// <summary>
    /// Destroying the instance means the next Load builds a new one from the prefab.
    /// </summary>
    public void Unload(WindowType windowId) {
        if (IsLoad(windowId)) {
            Destroy(_windowControllers[(int)windowId].gameObject);
            _windowControllers[(int)windowId] = null;
        } else {
            Debug.LogWarning("[WindowManager]: window already unloaded");
        }
    }

    /// <summary>
    /// Reuses the single MESSAGE window, so a second message replaces the text and callback of one
    /// still open.
    /// </summary>
    public void ShowMessage(string message, string buttonText, Action callback) {
        var window = Load<WindowMessage>(WindowType.MESSAGE);
        window.SetData(message, buttonText, callback);
        window.Show();
    }
}
