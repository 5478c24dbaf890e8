// Stand-in for the Tapligh rewarded-video SDK. Like the SDK on a phone it answers on a later frame,
// never inside the call: a load answers ready with a token, a loaded ad that is shown answers closed
// after a full view, and a token is verified when it came with an ad that was shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapligh
{
    public enum AdResult
    {
        BAD_TOKEN_USED, INTERNAL_ERROR, NO_AD_READY, NO_INTERNET_ACSSES, AD_CLICKED, AD_IMAGE_CLOSED,
        AD_VIDEO_CLOSED_AFTER_FULL_VIEW, AD_VIDEO_CLOSED_ON_VIEW
    }

    public enum LoadErrorStatus
    {
        NO_INTERNET_ACCSSES, AD_UNIT_DISABLED, AD_UNIT_NOT_FOUND, INTERNAL_ERROR, NO_AD_READY, AD_UNIT_NOT_READY
    }

    public enum TokenResult
    {
        SUCCESS, TOKEN_NOT_FOUND
    }

    public static class Reward
    {
        public static Action<AdResult, string> OnAdListener;
        public static Action<string> OnRewardReadyListener;
        public static Action<string, string> OnLoadReadyListener;
        public static Action<string, LoadErrorStatus> OnLoadErrorListener;
        public static Action<TokenResult> OnTokenVerifyFinishedListener;

        static readonly Dictionary<string, string> loaded = new Dictionary<string, string>();
        static readonly HashSet<string> viewed = new HashSet<string>();
        static int tokens;

        public static void Initialize(string token, bool testMode) { }

        public static string GetTaplighVersion() => "stand-in 1.0";

        public static void LoadAd(string unitCode)
        {
            string token = "token" + ++tokens;
            Player.Later(() =>
            {
                loaded[unitCode] = token;
                OnLoadReadyListener(unitCode, token);
            });
        }

        public static void ShowAd(string unitCode)
        {
            Player.Later(() =>
            {
                if (!loaded.Remove(unitCode, out string token))
                {
                    OnAdListener(AdResult.NO_AD_READY, "");
                    return;
                }
                viewed.Add(token);
                OnAdListener(AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW, token);
            });
        }

        public static void VerifyToken(string token) =>
            Player.Later(() => OnTokenVerifyFinishedListener(viewed.Contains(token) ? TokenResult.SUCCESS : TokenResult.TOKEN_NOT_FOUND));

        // A new start of the game.
        internal static void Clear()
        {
            OnAdListener = null;
            OnRewardReadyListener = null;
            OnLoadReadyListener = null;
            OnLoadErrorListener = null;
            OnTokenVerifyFinishedListener = null;
            loaded.Clear();
        }
    }
}
