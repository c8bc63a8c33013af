// Stand-in for UniRate (the rate-this-app prompt): prints each call; the store page, not the prompt, reports an attempt to rate.
using System;
using UnityEngine;

public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();

    public event Action OnUserAttemptToRate;

    public void RateIfNetworkAvailable()
    {
        Debug.Log("UniRate: open the store page to rate");
        OnUserAttemptToRate?.Invoke();
    }

    public void PromptIfNetworkAvailable()
    {
        Debug.Log("UniRate: prompt to rate");
    }
}
