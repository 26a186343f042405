/*
 * Persistent singleton for popups and scene loads: showing and hiding toggle a popup from the
 * inspector list and post a matching event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scenes with its popup canvas; shows and hides the popups and loads the scenes.
/// </summary>
public class TheUiManager : MonoBehaviour
{
    public static TheUiManager Instance;

    public enum POP_UP { note, tutorial, setting, rate, video_reward, victory }
    public enum SCENE { Menu, Gameplay }

    [Serializable]
    public class UnitPopup
    {
        public POP_UP ePopup;
        public GameObject objPopup;
    }

    [SerializeField] List<UnitPopup> LIST_POPUP;
    [SerializeField] Canvas m_PopupCanvas;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowPopup(POP_UP _popup)
    {
        GetPopup(_popup).SetActive(true);
        TheEventManager.PostGameEvent_OnShowPopup();
    }

    public void HidePopup(POP_UP _popup)
    {
        GetPopup(_popup).SetActive(false);
        TheEventManager.PostGameEvent_OnHidePopup();
    }

    public void LoadScene(SCENE _scene)
    {
        foreach (UnitPopup unit in LIST_POPUP)
        {
            // Hides each open popup first so its hide event fires and no popup carries over to the
            // next scene.
            if (unit.objPopup.activeSelf) HidePopup(unit.ePopup);
        }
        // The scene is loaded by the enum's name, so scene names must match the SCENE values.
        SceneManager.LoadScene(_scene.ToString());
    }

    public void SetCameraForPopupCanvas(Camera _camera)
    {
        m_PopupCanvas.worldCamera = _camera;
    }

    GameObject GetPopup(POP_UP _popup)
    {
        // Every popup asked for needs an entry in LIST_POPUP; otherwise Find returns null and
        // reading objPopup throws.
        return LIST_POPUP.Find(unit => unit.ePopup == _popup).objPopup;
    }
}
