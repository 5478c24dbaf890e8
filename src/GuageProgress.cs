/*
 * Shows a gauge and, when Finish is called, hides it and then runs the callback given to
 * ShowGuage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuageProgress : MonoBehaviour
{
    public bool StartAction
    {
        get;
        set;
    }

    System.Action action;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowGuage(System.Action result)
    {
        StartAction = true;
        action = result;
        gameObject.SetActive(true);
    }

    public void Finish()
    {
        Hide();
        // Calling Finish before any ShowGuage leaves action null and throws.
        action();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        StartAction = false;
    }

}
