/*
 * Wraps the Tapligh rewarded-video API behind one persistent instance. A caller passes an ad unit
 * code with a success callback and a failure callback. The ad is loaded, shown as soon as it is
 * ready, and its outcome routed to one of those callbacks. Awake publishes the instance, Start
 * keeps it across scene loads and registers the result listeners, and LoadAd registers the load
 * listeners for each request. Only one request is tracked at a time, because the unit code and
 * both callbacks live in single fields that each LoadAd call overwrites.
 */
using UnityEngine;
using System.Collections.Generic;
using Tapligh;
using UnityEngine.UI;
using System;

public class TaplighHelper : MonoBehaviour
{
    /// <summary>
    /// Null until an object with this component has run Awake.
    /// </summary>
    public static TaplighHelper Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// Callbacks from the latest LoadAd call; OnAdResult and OnLoadError invoke them.
    /// </summary>
    private Action onDone;
    private Action onFailed;
    #region Declaration Variable
    /***************************************************
   * ALL PRIVATE VARIABLE
   *
   * WE USE THIS VARIABLE TO STORE THE LOGIC
   * OF THE COMMUNICATION WITH TAPLIGH SERVERS
   ***************************************************/
    private string TOKEN = "YOUR_TAPLIGH_TOKEN";
    /// <summary>
    /// Unit code of the latest request, which ShowAd reuses.
    /// </summary>
    private string UNIT_CODE = "";
    private static TaplighHelper _instance;
    private bool testMode = true;
    private string _token = "";
    #endregion

    #region Initialization
    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Keeps this helper alive across scene changes, so the listeners registered with Reward
        // keep pointing at a live object.
        DontDestroyOnLoad(gameObject);
        Reward.Initialize(TOKEN, false);
        Reward.OnAdListener = OnAdResult;
        Reward.OnRewardReadyListener = OnRewardReady;

        // Trace for "0;;;": the first argument is "0", and after the run of semicolons is skipped,
        // the second argument is the empty rest.
        GetResultArguments("0;;;");
        
        #endregion Initialization
    }

   
    #region Load Ad Functions
    /*******************************
     * LOADING Functions
     *******************************/

    public void LoadAd(string unit_code,Action onDone,Action onFailed)
    {
        /************************
         * Add On Load Ready Listener
         *
         * WHEN LOAD READY WE GET
         * DATA IN RETURN VALUE
         ************************/
        UNIT_CODE = unit_code;
        // The listeners are set before Reward.LoadAd, so a load that succeeds or fails reaches
        // OnAdReady or OnLoadError; the callbacks stored after the call replace those of any
        // earlier request.
        Reward.OnLoadReadyListener = OnAdReady;

        /************************
		 * Add On Load Error Listener
		 *
		 * WHEN NO AD FOUND FOR REQUEST
		 *
		 * OR NO INTERNET CONNECTION is
		 * available
		 ************************/
        Reward.OnLoadErrorListener = OnLoadError;

        /************************
         * Takes One Parameter
         *
         * Unit Code Is the Code For A Unit
         ************************/
        Reward.LoadAd(unit_code);
        this.onDone = onDone;
        this.onFailed = onFailed;
    }

   /************************************
     * SHOW Ad
     *
     * Shows the ad of the last loaded unit code
     *************************************/
    public void ShowAd()
    {
        // Called from OnAdReady once loading finishes.
        Reward.ShowAd(UNIT_CODE);
    }
    #endregion

    #region DEbug Related Codes
    public void SetTestMode()
    {
        testMode = !testMode;
    }

    public void VerifyToken()
    {
        Reward.OnTokenVerifyFinishedListener = OnVerifyListener;
        // The verification outcome goes to OnVerifyListener, which logs it.
        Reward.VerifyToken(_token);
    }

    public void GetTaplighVersion()
    {
        Debug.Log("Tapligh Version : " + Reward.GetTaplighVersion());
    }
    #endregion

    #region Reward System Listener
    /***********************************
      * METHOD FOR LISTENING WHEN DOES
      * TAPLIGH CLOSE THE AD VIEWER
      *
      * THIS METHOD WILL RETURN A RESULT
      * BASED ON USERS INTERACTION WITH AD
      *
      * result | PARAMETER | WILL CONTAIN THE RESULT OF THE CURRENT AD
      * token | PARAMETER | WILL CONTAIN THIS AD TOKEN
      ***********************************/

    private void OnAdResult(AdResult result, string token)
    {
        string message = "Ad Result : ";
        // Only a video closed after a full view counts as done. A click goes to onOther, which
        // only prints. Every other listed result calls onFailed, including closing the video early
        // or closing an image ad. A result not listed calls neither callback and is only logged.
        switch (result)
        {
            case AdResult.BAD_TOKEN_USED:
                message += "Bad Token Used";
            onFailed();
                break;
            case AdResult.INTERNAL_ERROR:
                message += "Internal Error";
            onFailed();
                break;
            case AdResult.NO_AD_READY:
                message += "No Ad Ready";
            onFailed();
                break;
            case AdResult.NO_INTERNET_ACSSES:
                message += "No Internet Access";
            onFailed();
                break;
            case AdResult.AD_CLICKED:
                message += "Ad Clicked";
            onOther();
                break;
            case AdResult.AD_IMAGE_CLOSED:
                message += "Ad Image Closed";
            onFailed();
                break;
            case AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW:
                message += "Ad Closed After Full View";
            onDone();
                break;
            case AdResult.AD_VIDEO_CLOSED_ON_VIEW:
                message += "Ad Video Closed On View";
            onFailed();
                break;

        }

        print(message);

    }

    private void OnRewardReady(string reward)
    {
        Debug.Log("Your Reward is : (" + reward + ")");
    }
    #endregion

    #region Reward Load Ad Methods
    /********************************
   * ON LOAD AD LISTENER
   *
   * LISTENS FOR AN AD TO BE DISPLAYED
   *
   * PARAMETER token |
   *
   * IT WILL GIVE US THE TOKEN FOR
   * THE AD THAT IS READY FOR SHOWING
   *
   * ************************/
    private void OnAdReady(string unit, string token)
    {
        Debug.Log("LOAD SUCCESSFULL. THE TOKEN IS : " + token);
        Debug.Log("LOAD SUCCESSFULL. THE UNIT IS : " + unit);
        // Shows the ad right away, so one LoadAd call goes from request to display with no further
        // call from the caller.
        ShowAd();
    }

    /********************************
     * ON LOAD ERROR LISTENER
     *
     * LISTENS FOR LOAD ERROR
     *
     * PARAMETER error | THE REASON THE LOAD FAILED
      * ************************/
    private void OnLoadError(string unit, LoadErrorStatus error)
    {
        string message = "On Load Error : ";
        // Every listed load error ends the request with onFailed; the message itself is only
        // logged.
        switch (error)
        {
            case LoadErrorStatus.NO_INTERNET_ACCSSES:
                message += "No Internet Access";
            onFailed();
                break;
            case LoadErrorStatus.AD_UNIT_DISABLED:
                message += "Ad Unit Disabled";
            onFailed();
                break;
            case LoadErrorStatus.AD_UNIT_NOT_FOUND:
                message += "Ad Unit Not Found";
            onFailed();
                break;
            case LoadErrorStatus.INTERNAL_ERROR:
                message += "Internal Error";
            onFailed();
                break;
            case LoadErrorStatus.NO_AD_READY:
                message += "No Ad Ready";
            onFailed();
                break;
            case LoadErrorStatus.AD_UNIT_NOT_READY:
                message += "Ad Unit Not Ready";
            onFailed();
                break;
        }
        Debug.Log("ON LOAD ERROR : THE UNIT IS : " + unit);
        Debug.Log(message);


    }
    #endregion

    #region Private and Hellper Methods
    /************************************
     * HELPER FUNCTIONS PARSERS AND EXTRACTING
     ************************************/


    private List<string> GetResultArguments(string result)
    {
        // Returns two strings: the text before the first ';' and the text after the run of ';'
        // that follows it. The input must contain a ';', because IndexOf returns -1 otherwise and
        // Substring(0, -1) throws. Example: "a;;b" gives firstindex 1 and "a"; the loop stops at
        // index 3 and gives "b".
        List<string> arguments = new List<string>();

        /*  Splits the result into the part before the first ';'
         *  and the part after the following run of ';'
         */


        int firstindex = result.IndexOf(';');
        arguments.Add(result.Substring(0, firstindex));
        Debug.Log("First Message : " + arguments[0]);
        int secondindex = firstindex;
        // Starts on the first ';' and moves past consecutive ';' characters, stopping at the first
        // other character or at the end of the string.
        for (; secondindex < result.Length; secondindex++)
        {
            if (result[secondindex] != ';')
            {
                break;
            }
        }

        arguments.Add(result.Substring(secondindex));

        Debug.Log("First Message : " + arguments[1]);

        return arguments;
    }


    #endregion

    #region  IAP
    private void OnVerifyListener(TokenResult tokenResult)
    {
        Debug.Log("Token Verify Result : " + tokenResult);
    }
    #endregion
    /// <summary>
    /// Called on an ad click; it prints only and invokes neither stored callback.
    /// </summary>
    private void onOther()
    {
        print("not handle");
    }
}
