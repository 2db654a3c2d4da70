/*
 * Carries the Unity Ads ShowResult of a shown ad to event handlers through a standard EventArgs
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdShowedEventArgs : EventArgs
{
    public AdShowedEventArgs(ShowResult result)
    {
        AdShowedResult = result;
    }

    public ShowResult AdShowedResult { get; private set; }
}
