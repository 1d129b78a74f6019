/*
 * Static hub of three parameterless events for window opening, window closing and showing
 * generated teams; each Fire method raises its event only if it has subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class GlobalEvents
{
    /// <summary>
    /// Every event passes this single GameObject as its sender; it is created when the class is
    /// first used.
    /// </summary>
    private static GameObject sender = new GameObject() { name = "GlobalEvents" };

    public static event EventHandler OnAnyWindowOpenedEvent;

    public static event EventHandler OnAnyWindowClosedEvent;

    public static event EventHandler OnShowingGeneratedTeams;


    public static void FireOnAnyWindowOpenedEvent()
    {
        OnAnyWindowOpenedEvent?.Invoke(sender, EventArgs.Empty);
    }

    public static void FireOnAnyWindowClosedEvent()
    {
        OnAnyWindowClosedEvent?.Invoke(sender, EventArgs.Empty);
    }

    public static void FireOnShowingGeneratedTeams()
    {
        OnShowingGeneratedTeams?.Invoke(sender, EventArgs.Empty);
    }
}
