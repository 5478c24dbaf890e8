/*
 * Tracks three cooldowns, a one-hour menu gift, a twelve-hour coin gift and a twelve-hour spin, by
 * saving each start time in PlayerPrefs. Start restores any saved start and works out the time
 * left, and Update recomputes it every frame, clearing the flag and the saved key once it runs
 * out. The object is reached through Instance and kept across scene loads. It also counts losses
 * in an encrypted PlayerPrefs counter.
 */
using System;
using UnityEngine;

public class GiftTimer : MonoBehaviour
{
    private bool menuGiftLimited = false;
    private bool buyCoinGiftLimited = false;
    private bool spinLimited = false;

    TimeSpan menuGiftTimer;
    TimeSpan buyCoinGiftTimer;
    TimeSpan spinTimer;


    DateTime menuStartTime;
    DateTime buyCoinStartTime;
    DateTime spinStartTime;

    TimeSpan menuTimeLimit = TimeSpan.Parse("01:00:00");
    TimeSpan buyCoinTimeLimit = TimeSpan.Parse("12:00:00");
    TimeSpan spinTimeLimit = TimeSpan.Parse("12:00:00");

    private static GiftTimer _instance;

    /// <summary>
    /// Set in Awake, so it is null until this object has awoken.
    /// </summary>
    public static GiftTimer Instance { get { return _instance; } }

    public bool MenuGiftLimited
    {
        get { return menuGiftLimited; }
        set
        { menuGiftLimited = value; }
    }

    public bool BuyCoinGiftLimited
    {
        get { return buyCoinGiftLimited; }
        set { buyCoinGiftLimited = value; }
    }

    public bool SpinLimited
    {
        get { return spinLimited; }
        set { spinLimited = value; }
    }

    public TimeSpan MenuGiftTimer
    {
        get { return menuGiftTimer; }
        set
        {
            menuGiftTimer = value;
        }
    }

    public TimeSpan BuyCoinGiftTimer
    {
        get { return buyCoinGiftTimer; }
        set
        {
            buyCoinGiftTimer = value;
        }
    }
    public TimeSpan SpinTimer
    {
        get { return spinTimer; }
        set
        {
            spinTimer = value;
        }
    }
    private void Awake()
    {
        _instance = this;
    }
    /// <summary>
    /// Starts the time limit for the menu gift.
    /// </summary>
    public void SetMenuGiftLimit()
    {
        menuGiftLimited = true;
        menuStartTime = DateTime.Now;
        // Menu and coin start times are saved as plain DateTime text and the spin time encrypted;
        // DateTime.Parse reads them back with the current culture.
        PlayerPrefs.SetString("G1", DateTime.Now.ToString());
    }

    public void SetBuyCoinGiftLimit()
    {
        buyCoinGiftLimited = true;
        buyCoinStartTime = DateTime.Now;
        PlayerPrefs.SetString("B1", DateTime.Now.ToString());
    }

    public void SetSpinLimited()
    {
        spinLimited = true;
        spinStartTime = DateTime.Now;
        PlayerPrefs.SetString("S1", Hashing.Encrypt(DateTime.Now.ToString(),true));
    }

    void Start()
    {
        // Keeps this timer alive across scene changes so the cooldowns go on running.
        DontDestroyOnLoad(gameObject);

        if (PlayerPrefs.HasKey("G1"))
        {
            menuStartTime = DateTime.Parse(PlayerPrefs.GetString("G1"));
            TimeSpan t = DateTime.Now - menuStartTime;

            // Time left is the limit minus the time elapsed: a start at 10:00 read at 10:45 leaves
            // 00:15:00 for the menu gift.
            menuGiftTimer = menuTimeLimit - t;

            if (menuGiftTimer.TotalSeconds > 0)
            {
                menuGiftLimited = true;
            }
            else
            {
                menuGiftLimited = false;
                // An expired start time is deleted, so the gift is free on the next launch.
                PlayerPrefs.DeleteKey("G1");
            }
        }


        if (PlayerPrefs.HasKey("B1"))
        {
            buyCoinStartTime = DateTime.Parse(PlayerPrefs.GetString("B1"));
            TimeSpan t = DateTime.Now - buyCoinStartTime;
            buyCoinGiftTimer = buyCoinTimeLimit - t;

            if (buyCoinGiftTimer.TotalSeconds > 0)
            {
                buyCoinGiftLimited = true;
            }
            else
            {
                buyCoinGiftLimited = false;
                PlayerPrefs.DeleteKey("B1");
            }
        }

        if (PlayerPrefs.HasKey("S1"))
        {
            // The spin start is decrypted before parsing because SetSpinLimited stores it
            // encrypted.
            spinStartTime = DateTime.Parse(Hashing.Decrypt(PlayerPrefs.GetString("S1"), true));
            TimeSpan t = DateTime.Now - spinStartTime;
            SpinTimer = buyCoinTimeLimit - t;

            if (SpinTimer.TotalSeconds > 0)
            {
                spinLimited = true;
            }
            else
            {
                spinLimited = false;
                PlayerPrefs.DeleteKey("S1");
            }
        }
    }

    void Update()
    {
        // Each cooldown runs only while its flag is set, by Start or by the matching Set method.
        if (menuGiftLimited)
        {
            TimeSpan t = DateTime.Now - menuStartTime;
            menuGiftTimer = menuTimeLimit - t;
            // Zero or less ends the cooldown; because the flag guards this block, expiry happens
            // once.
            if (menuGiftTimer.TotalSeconds <= 0)
            {
                menuGiftLimited = false;
                PlayerPrefs.DeleteKey("G1");
            }
        }

        if (BuyCoinGiftLimited)
        {
            TimeSpan t = DateTime.Now - buyCoinStartTime;
            BuyCoinGiftTimer = buyCoinTimeLimit - t;
            if (BuyCoinGiftTimer.TotalSeconds <= 0)
            {
                buyCoinGiftLimited = false;
                PlayerPrefs.DeleteKey("B1");
            }
        }

        if (spinLimited)
        {
            TimeSpan t = DateTime.Now - spinStartTime;
            SpinTimer = spinTimeLimit - t;
            if (SpinTimer.TotalSeconds <= 0)
            {
                spinLimited = false;
                PlayerPrefs.DeleteKey("S1");
                // Spin expiry also deletes the shd key.
                PlayerPrefs.DeleteKey("shd");
            }
        }
    }

    public void SetLoseTime()
    {
        // The count starts at 1 on the first loss and is afterwards decrypted, incremented and
        // encrypted again.
        if (!PlayerPrefs.HasKey("RG1"))
        {
            PlayerPrefs.SetString("RG1", Hashing.Encrypt("1",true));
        }
        else
        {
            var time = int.Parse(Hashing.Decrypt(PlayerPrefs.GetString("RG1"),true));
            time++;
            PlayerPrefs.SetString("RG1", Hashing.Encrypt(time.ToString(),true));
        }
    }

    public int GetLoseTime()
    {
        var time = "0";
        if (!PlayerPrefs.HasKey("RG1"))
        {
            time = "0";
        }
        else
        {
            time = Hashing.Decrypt(PlayerPrefs.GetString("RG1"),true);

        }

        // Returns 0 when no loss has been saved; a decrypt or parse failure throws.
        return int.Parse(time);
    }
}
