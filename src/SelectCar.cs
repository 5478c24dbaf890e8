/*
 * Lets the player page through cars 1 to 15, shows each car as unlocked or locked, and unlocks a
 * locked car in one of two ways: by spending coins, or, for cars 3 and 6 only, by counting down
 * rewarded videos. Each car's unlock state is a key/value pair in PlayerPrefs. The remaining video
 * counts for cars 3 and 6 are stored encrypted under their own keys. Every navigation or purchase
 * ends in LoadCar, which reads the unlock state, sets the lock overlay and the buy/video buttons,
 * and records in isCarLock whether StartCarwash may open the Carwash scene with the chosen car.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectCar : MonoBehaviour
{

    public CoinPanel coinPanel;

    public SpriteRenderer car;
    public SpriteRenderer brand;

    public Button btnBuy;
    public Button btnVideo;

    public Text txtPrice;
    public Text txtVideo;

    private bool isCarLock;
    public GameObject objLock;

    /// <summary>
    /// Indexed directly by car number, so entry 0 is filler and entry n is car n's coin price; the
    /// entries for cars 3 and 6 are never charged, because those cars always take the video path.
    /// </summary>
    List<int> lstCarsPrice = new List<int>(0);
    private int currentCar = 1;
    /// <summary>
    /// Videos still needed to unlock car 3 (car6VideoCounter does the same for car 6); it starts at
    /// 10 when nothing is saved and is saved again after every fully watched video.
    /// </summary>
    private int car3VideoCounter;
    private int car6VideoCounter;

    // Use this for initialization
    void Start()
    {
        AddCarPrice();
        // The count getters also turn on the video or price UI as a side effect; the LoadCar(1)
        // call that follows resets the buttons for the car actually shown.
        car3VideoCounter = GetCarVideoCount(3);
        car6VideoCounter = GetCarVideoCount(6);
        // Car 1 is written as unlocked on every start, so the first car shown is always playable.
        CarUnlock(1);
        LoadCar(1);
    }

    void AddCarPrice()
    {
        lstCarsPrice.Add(0);
        lstCarsPrice.Add(1000);
        lstCarsPrice.Add(1500);
        lstCarsPrice.Add(1000);
        lstCarsPrice.Add(1500);
        lstCarsPrice.Add(2000);
        lstCarsPrice.Add(1500);
        lstCarsPrice.Add(1500);
        lstCarsPrice.Add(1500);
        lstCarsPrice.Add(1000);
        lstCarsPrice.Add(2500);
        lstCarsPrice.Add(1000);
        lstCarsPrice.Add(2000);
        lstCarsPrice.Add(3000);
        lstCarsPrice.Add(4000);
        lstCarsPrice.Add(3000);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void NextCarButton()
    {
        currentCar++;
        // Caps the selection at car 15, the last price entry; pressing next on car 15 just redraws
        // car 15.
        if (currentCar >= 15)
        {
            currentCar = 15;
        }
        LoadCar(currentCar);

    }

    /// <summary>
    /// Runs as the ad helper's done callback after a fully watched video for car 3. Example: a
    /// saved count of 1 drops to 0, so both buttons hide and car 3 is unlocked and redrawn; a count
    /// of 5 drops to 4, and only the label changes.
    /// </summary>
    void DoneVideoCar3()
    {
        car3VideoCounter--;
        txtVideo.text = car3VideoCounter.ToString();
        if (car3VideoCounter == 0)
        {
            btnBuy.gameObject.SetActive(false);
            btnVideo.gameObject.SetActive(false);
            CarUnlock(3);
            LoadCar(3);
        }
        // Saving after the unlock means a later start reads 0, and GetCarVideoCount then leaves
        // the video button hidden for this car.
        SetCarVideoCount(3, car3VideoCounter);


    }
    void DoneVideoCar6()
    {
        car6VideoCounter--;
        txtVideo.text = car6VideoCounter.ToString();
        if (car6VideoCounter == 0)
        {
            btnBuy.gameObject.SetActive(false);
            btnVideo.gameObject.SetActive(false);
            CarUnlock(6);
            LoadCar(6);
        }
        SetCarVideoCount(6, car6VideoCounter);


    }
    /// <summary>
    /// Only cars 3 and 6 have a saved video count; any other number writes nothing.
    /// </summary>
    void SetCarVideoCount(int car, int value)
    {
        switch (car)
        {
            case 3:
                PlayerPrefs.SetString("hk3", Hashing.Encrypt(value.ToString(), true));
                break;
            case 6:
                PlayerPrefs.SetString("hk6", Hashing.Encrypt(value.ToString(), true));
                break;

        }
    }

    /// <summary>
    /// Returns the saved remaining count for car 3 or 6, 10 when nothing has been saved yet, and -1
    /// for any other car. A non-zero saved count also shows the video button with that number; when
    /// nothing is saved, the price text shows "10" instead.
    /// </summary>
    int GetCarVideoCount(int car)
    {
        switch (car)
        {
            case 3:
                {
                    if (PlayerPrefs.HasKey("hk3"))
                    {
                        string str = Hashing.Decrypt(PlayerPrefs.GetString("hk3"), true);
                        // int.Parse throws if the decrypted text is not a whole number.
                        int result = int.Parse(str);
                        if (result != 0)
                        {
                            btnVideo.gameObject.SetActive(true);
                            txtVideo.text = result.ToString();
                        }
                        return result;

                    }
                    else
                    {
                        txtPrice.gameObject.SetActive(true);
                        txtPrice.text = "10";
                        return 10;
                    }


                }
            case 6:
                {
                    if (PlayerPrefs.HasKey("hk6"))
                    {
                        string str = Hashing.Decrypt(PlayerPrefs.GetString("hk6"), true);
                        int result = int.Parse(str);
                        if (result != 0)
                        {
                            btnVideo.gameObject.SetActive(true);
                            txtVideo.text = result.ToString();
                        }
                        return result;
                    }
                    else
                    {
                        txtPrice.gameObject.SetActive(true);
                        txtPrice.text = "10";
                        return 10;
                    }
                }
            default:
                return -1;
        }


    }

    /// <summary>
    /// Redraws the screen for one car. An unlocked car gets full opacity and no buttons. A locked
    /// car shows the lock overlay plus either the video button with its remaining count (cars 3 and
    /// 6) or the buy button with its coin price. The parameter hides the field of the same name, so
    /// this method never changes the selection.
    /// </summary>
    void LoadCar(int currentCar)
    {
        if (CheckCarStatus(currentCar))
        {
            objLock.SetActive(false);
            car.color = new Color(car.color.r, car.color.g, car.color.b, 1f);
            btnBuy.gameObject.SetActive(false);
            btnVideo.gameObject.SetActive(false);
        }
        else
        {
            objLock.SetActive(true);
            car.color = new Color(car.color.r, car.color.g, car.color.b + 10f, 1f);
            if (currentCar == 3 || currentCar == 6)
            {
                if (currentCar == 3)
                {
                    txtVideo.text = car3VideoCounter.ToString();
                }
                else
                {
                    txtVideo.text = car6VideoCounter.ToString();
                }
                btnBuy.gameObject.SetActive(false);
                btnVideo.gameObject.SetActive(true);
            }
            else
            {
                txtPrice.text = lstCarsPrice[currentCar].ToString();
                btnVideo.gameObject.SetActive(false);
                btnBuy.gameObject.SetActive(true);

            }
        }

        // Sprites are loaded by car number from Resources, so every car from 1 to 15 needs a Car
        // sprite in a folder named after its number and a matching Brand sprite.
        car.sprite = Resources.Load<Sprite>("Cars/" + currentCar.ToString() + "/Car");
        brand.sprite = Resources.Load<Sprite>("Brand/Brand" + currentCar.ToString());
    }

    public void PreviouseCarButton()
    {
        currentCar--;
        // Keeps the selection at 1 or above, since car 1 is the lowest.
        if (currentCar == 0)
        {
            currentCar = 1;
        }
        LoadCar(currentCar);

    }
    /// <summary>
    /// Cars 3 and 6 request a rewarded video and are counted down only when the helper reports a
    /// full view. Any other car is bought if the player's coins cover its price; otherwise the coin
    /// shop panel opens.
    /// </summary>
    public void BuyCar()
    {
        if (currentCar == 3)
        {
            TaplighHelper.Instance.LoadAd("CAR3_AD_UNIT_CODE", DoneVideoCar3, FaildGiftAd);
        }
        else if (currentCar == 6)
        {
            TaplighHelper.Instance.LoadAd("CAR6_AD_UNIT_CODE", DoneVideoCar6, FaildGiftAd);
        }
        else
        {
            // Example: with 1200 coins, car 9 (price 1000) is unlocked and 200 coins remain, while
            // car 4 (price 1500) opens the coin panel instead.
            if (coinPanel.GetCoin() >= lstCarsPrice[currentCar])
            {
                CarUnlock(currentCar);
                LoadCar(currentCar);
                // Coins are deducted after the unlock has been written and the screen redrawn.
                coinPanel.DecCoin(lstCarsPrice[currentCar]);
            }
            else
            {
                coinPanel.BuyCoinPanelShow();

            }
        }

    }

    private void FaildGiftAd()
    {
    }

    /// <summary>
    /// isCarLock holds the result of the last CheckCarStatus call, which is always for the car
    /// currently shown, so only an unlocked car is passed to Profile and the Carwash scene.
    /// </summary>
    public void StartCarwash()
    {
        if (!isCarLock)
        {
            Profile.Instance.Car = this.currentCar;
            SceneManager.LoadScene("Carwash");
        }
    }

    /// <summary>
    /// A car counts as unlocked only when the key "tmpc" plus its number holds exactly "int" plus
    /// its number; car 4, for example, needs "tmpc4" set to "int4". As a side effect, isCarLock is
    /// set to match.
    /// </summary>
    bool CheckCarStatus(int index)
    {
        string key = string.Format("tmpc{0}",index);
        string val = string.Format("int{0}", index);

        if (PlayerPrefs.HasKey(key))
        {
            if (PlayerPrefs.GetString(key) == val)
            {
                this.isCarLock = false;
                return true;
            }
            else
            {
                this.isCarLock = true;
                return false;
            }
        }

        this.isCarLock = true;
        return false;

    }

    /// <summary>
    /// Writes the exact pair CheckCarStatus looks for; unlocking the same car twice just rewrites
    /// the same value.
    /// </summary>
    void CarUnlock(int index)
    {
        string key = string.Format("tmpc{0}", index);
        string val = string.Format("int{0}", index);
        PlayerPrefs.SetString(key, val);

    }

}
