/*
 * A screen state that adds nothing to UIState.
 */
using UnityEngine;

public class InterstitialAdsUIState : UIState
{
}
