/*
 * Opens the quit window on click and keeps the same locking rule as the other screens: the button
 * is disabled while any window is open and enabled when one closes or when the object is enabled.
 * The opened event fires before the quit window is spawned two levels up the hierarchy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuitButton : MonoBehaviour
{
    [Header("quit window go")]
    [SerializeField] GameObject quit_window_go;

    [Header("This button")]
    [SerializeField] Button this_button;

    private void Start()
    {
        this_button.onClick.AddListener(InitializeQuitWindow);
    }

    private void OnEnable()
    {
        EnableSelf();
        GlobalEvents.OnAnyWindowOpenedEvent += DisableSelf;
        GlobalEvents.OnAnyWindowClosedEvent += EnableSelf;
    }

    private void OnDisable()
    {
        GlobalEvents.OnAnyWindowOpenedEvent -= DisableSelf;
        GlobalEvents.OnAnyWindowClosedEvent -= EnableSelf;
    }

    void DisableSelf(object sender, EventArgs e)
    {
        this_button.interactable = false;
    }

    void EnableSelf()
    {
        this_button.interactable = true;
    }

    void EnableSelf(object sender, EventArgs e)
    {
        this_button.interactable = true;
    }

    public void InitializeQuitWindow()
    {
        GlobalEvents.FireOnAnyWindowOpenedEvent();
        Instantiate(quit_window_go, transform.parent.parent);
    }
}
