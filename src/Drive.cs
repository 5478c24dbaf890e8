/*
 * Side-scrolling driving level: the chosen car is enabled, and while it keeps moving forward a new
 * figure is spawned ahead of the last one about every second. A figure hit by the car costs a
 * life, and a beep near the front figure sends it off the road for coins. lstBodies holds the
 * figures in spawn order, and both the hit handler and Beep take from its front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Drive : MonoBehaviour
{
    public CoinPanel coinPanel;
    List<Body> lstBodies = new List<Body>();

    public GameObject[] arrCars;
    public Text txtLevelCoin;
    public AudioSource audioBeep;
    public AudioSource audioBrakes;
    public AudioSource audioScream;
    public Body Body1;
    public Body Body2;
    public Body Body3;
    public Body Body4;
    public Body Body5;
    public Animator[] arrLifeAnimator;
    public GameObject carBody;
    /// <summary>
    /// Three lives, matching arrLifeAnimator indexes 0 to 2.
    /// </summary>
    int life = 3;
    Vector3 carLastPosition;
    Vector3 carFirstPosition;
    Vector3 lastEnemyPosition;

    float timer = 0f;
    int levelCoin;
    bool firstEnemy = true;
    private string car;

    private WheelJointCarMovement wheel;
    // Use this for initialization

    public Image helpPanel;
    public Image rewardPanel;
    void Start()
    {
        car = Profile.Instance.Car.ToString();
        // The help panel shows only on the first run; the DH key marks it as seen.
        if (!PlayerPrefs.HasKey("DH"))
        {
            PlayerPrefs.SetString("DH", "1");
            helpPanel.gameObject.SetActive(true);
        }
        // Car numbers are 1-based, so car 1 uses arrCars[0].
        int indx = int.Parse(car) - 1;
        arrCars[indx].SetActive(true);
        wheel = arrCars[indx].GetComponentInChildren<WheelJointCarMovement>();
        carBody = wheel.gameObject;
        lastEnemyPosition = carBody.transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        if (firstEnemy)
        {
            // Until the first spawn, the spawn distance is measured from the car itself.
            lastEnemyPosition = carBody.transform.position;
        }
        // carFirstPosition holds the farthest x reached and carLastPosition the previous frame's
        // position; both start at zero, so spawning waits until the car's x has reached 0 and
        // pauses while it rolls back.
        if (carLastPosition.x >= carFirstPosition.x)
        {
            carFirstPosition.x = carLastPosition.x;
            timer += Time.deltaTime;
            if (timer >= 1.0f)
            {
                timer = 0;
                if (lstBodies.Count < 50)
                {
                    // Each full second of forward driving schedules one spawn a second later,
                    // while fewer than 50 figures are listed.
                    Invoke(nameof(CloneBody), 1);
                }
            }
        }
        carLastPosition = carBody.transform.position;

    }

    public void HideHelp()
    {
        helpPanel.gameObject.SetActive(false);
    }

    public void RestarGame()
    {
        SceneManager.LoadScene("Menu");
    }

    void DoneGiftAd()
    {
        SceneManager.LoadScene("Menu");
    }

    void FaildGiftAd()
    {

    }

    void CloneBody()
    {
        float dis = 0;
        if (firstEnemy)
            dis = 70;
        else
            dis = UnityEngine.Random.Range(40, 70);
        // Gives 1 to 5; only the fifth prefab gets Sex 2.
        int num = UnityEngine.Random.Range(1, 6);
        var clone = default(Body);

        switch (num)
        {
            case 1:
                clone = Instantiate(Body1, new Vector3(lastEnemyPosition.x + dis, carBody.transform.position.y, carBody.transform.position.z), Quaternion.identity);
                clone.Sex = 1;
                break;
            case 2:
                clone = Instantiate(Body2, new Vector3(lastEnemyPosition.x + dis, carBody.transform.position.y, carBody.transform.position.z), Quaternion.identity);
                clone.Sex = 1;
                break;
            case 3:
                clone = Instantiate(Body3, new Vector3(lastEnemyPosition.x + dis, carBody.transform.position.y, carBody.transform.position.z), Quaternion.identity);
                clone.Sex = 1;
                break;
            case 4:
                clone = Instantiate(Body4, new Vector3(lastEnemyPosition.x + dis, carBody.transform.position.y, carBody.transform.position.z), Quaternion.identity);
                clone.Sex = 1;
                break;
            case 5:
                clone = Instantiate(Body5, new Vector3(lastEnemyPosition.x + dis, carBody.transform.position.y, carBody.transform.position.z), Quaternion.identity);
                clone.Sex = 2;
                break;

        }

        firstEnemy = false;
        lastEnemyPosition = clone.transform.position;
        clone.gameObject.SetActive(true);

        lstBodies.Add(clone);

        clone.TriggerEnter((result) =>
        {
            PlayScream(clone.Sex);
            // Lives go 3, 2, 1, 0: the first two hits animate life icons 2 and then 1, and the
            // third shows the reward panel and pauses time.
            life -= 1;
            if (life <= 0)
            {
                txtLevelCoin.text = levelCoin.ToString();
                rewardPanel.gameObject.SetActive(true);
                arrLifeAnimator[0].gameObject.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                arrLifeAnimator[life].SetInteger("Status", 1);
                lstBodies[0].gameObject.SetActive(false);
                lstBodies.RemoveAt(0);
            }
        });
    }

    public void PlayScream(int sex)
    {
        // Sex 1 picks Scream1 to Scream4; Sex 2 always plays Scream6.
        int num = UnityEngine.Random.Range(1, 5);
        if (sex == 1)
        {
            audioScream.clip = Resources.Load<AudioClip>("Sounds/Scream" + num.ToString());
        }
        else
        {
            audioScream.clip = Resources.Load<AudioClip>("Sounds/Scream6");
        }
        audioScream.Play();
    }

    public void Beep()
    {
        audioBeep.Play();
        // Only the front figure counts, and only if it is less than 20 units ahead in x; any
        // figure behind the car also passes.
        if (lstBodies.Count > 0 && lstBodies[0].transform.position.x - carBody.transform.position.x < 20)
        {
            lstBodies[0].GoOut();
            lstBodies.RemoveAt(0);
            levelCoin += 2;
            coinPanel.AddCoin(2);
            coinPanel.AddCoinAnimation();
        }
    }

    public void ForwardMoveSet(bool _move)
    {
            wheel.ForwardMoveSet(_move);          

    }

    public void Brakes(bool _brakes)
    {
        if (_brakes)
            audioBrakes.Play();
        wheel.Brakes(_brakes);
    }
}
