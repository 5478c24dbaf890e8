/*
 * Shows and stores the coin balance, keeping it encrypted under one PlayerPrefs key; after
 * StartCounterAnimation the display counts up one coin per AddCoinAnimation call.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinPanel : MonoBehaviour
{
    Animator anim;
    public Text txtCoin;
    public BuyCoin buyCoinPanel;
    int coin;

    int counter;
    int addedCoin;
    // Use this for initialization
    void Start()
    {
        anim = this.GetComponent<Animator>();
        if (PlayerPrefs.HasKey("tvl16"))
            coin = GetCoin();
        else
            coin = 0;
        txtCoin.text = coin.ToString();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddCoin(int _coin)
    {
        coin += _coin;
        txtCoin.text = coin.ToString();


        // Every change rewrites the saved value at once.
        PlayerPrefs.SetString("tvl16", Hashing.Encrypt(coin.ToString(), true));
    }

    public void DecCoin(int _coin)
    {
        coin -= _coin;
        txtCoin.text = coin.ToString();

        PlayerPrefs.SetString("tvl16", Hashing.Encrypt(coin.ToString(), true));
    }

    public void BuyCoinPanelShow()
    {
        buyCoinPanel.gameObject.SetActive(true);
    }

    public int GetCoin()
    {
        var currentCoin = "0";
        if (PlayerPrefs.HasKey("tvl16"))
        {
            currentCoin = Hashing.Decrypt(PlayerPrefs.GetString("tvl16"), true);
            // An empty decrypt gives 0; text that is not a number makes int.Parse throw.
            if (string.IsNullOrEmpty(currentCoin))
                return 0;
            else
                return int.Parse(currentCoin);
        }
        else
            return 0;
    }

    public void SetCoin(int _coin)
    {
        PlayerPrefs.SetString("tvl16", Hashing.Encrypt(_coin.ToString(), true));
        coin = _coin;
        txtCoin.text = _coin.ToString();
    }

    public void StartCounterAnimation(int _coin)
    {
        addedCoin = _coin;
        if (_coin != 0)
            anim.SetInteger("status", 1);

        // The count-up shows at most the last 10 coins: adding 25 to 100 stores 125 and shows 115,
        // then ten AddCoinAnimation calls show 116 to 124 and finally 125.
        if (_coin > 10)
        {
            counter = 10;
        }
        else
        {
            counter = _coin;
        }
        AddCoin(addedCoin);
        txtCoin.text = (coin - counter).ToString();
    }

    public void AddCoinAnimation()
    {
        // If counter is already 0, one call goes straight to the final total.
        counter--;
        if (counter <= 0)
        {
            anim.SetInteger("status", 2);
            txtCoin.text = coin.ToString();
        }
        else
            txtCoin.text = (int.Parse(txtCoin.text) + 1).ToString();
    }
}
