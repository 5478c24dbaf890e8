/*
 * Runs the oil, fuel and tire-air stage for the car chosen in Profile. Start spawns that car's
 * prefab; SelectTools picks a task and arrows its targets; while the mouse is held, Update drags
 * the tool icon and raycasts for what lies under the pointer. Holding oil or fuel over its target
 * runs a GuageProgress whose completion callback sets that task's flag, while tire air counts
 * ticks during the hold and is judged on release. Once all three flags are set,
 * CheckLevelCompleted shows the next-level button, and NextLevel loads the Drive scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Roghan : MonoBehaviour
{
    public AudioSource audioFile;
    public GuageProgress oilGuage, fuelGuage, windGauge;
    public Image btnNextLevel;
    public GameObject objTrueFinish, objFalseFinish;
    public Text txtWindProgress;
    int windCounter;


    public GameObject mouseObj;
    Vector3 firstMousePosition;
    bool followMouseIcon = false;
    bool startToolsOperation = false;
    bool windProgress = false;

    bool windFull = false;
    bool fuelFull = false;
    bool oilFull = false;

    public GameObject mouseBackground;

    float timer;
    string car;
    GameObject oldMouseObject;

    bool doOil;
    bool doGass;
    bool doComperessor;
    // Start is called before the first frame update
    void Start()
    {
        // The car number suffixes every target name, e.g. car 2 needs Funnel2 and Tank2 in the
        // spawned prefab.
        car = Profile.Instance.Car.ToString();
        Instantiate(Resources.Load("RoghankariPerfab/Car" + car) as GameObject).transform.position = new Vector3(0, 0.5f, 0);
        txtWindProgress.text = "0";
        firstMousePosition = mouseObj.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Release ends any drag: the icon returns to the start position recorded from the first
        // icon in Start, and gauges and sound stop. A pumping attempt is judged now, green if the
        // counter ended inside the window and red otherwise, shown for two seconds; then the
        // counter resets, so each attempt needs one continuous hold.
        if (Input.GetMouseButtonUp(0))
        {
            if (mouseObj == null)
            {
                return;
            }
            startToolsOperation = false;
            followMouseIcon = false;
            mouseObj.transform.position = firstMousePosition;
            HideGuags();

            if (windProgress)
            {
                Invoke("ResetFinishSign", 2);
                if (windFull)
                {
                    objTrueFinish.gameObject.SetActive(true);
                }
                else
                {
                    objFalseFinish.gameObject.SetActive(true);
                }
                ResetWindOperation();
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (windProgress)
            {
                // One tick per 0.1 s of holding, with the remainder dropped at each reset, so the
                // 15 to 25 tick window is about 1.5 to 2.5 s. E.g. 18 ticks is green with windFull
                // set, while 26 turns red and clears windFull again.
                timer += Time.deltaTime;
                if (timer >= 0.1f)
                {
                    timer = 0;
                    windCounter++;
                    txtWindProgress.text = windCounter.ToString();
                }
                if (windCounter < 15 || windCounter > 25)
                {
                    windFull = false;
                    txtWindProgress.color = Color.red;
                }
                else
                {
                    HideHelpArrows();
                    windFull = true;
                    CheckLevelCompleted();
                    txtWindProgress.color = Color.green;
                }
            }

            if (followMouseIcon)
            {
                mouseBackground.gameObject.SetActive(false);
                SetMouseSpritePosition();
            }

            // A zero-length ray returns every 2D collider at the pointer's world position; only
            // the last entry is handled. Leaving all colliders cancels any pumping.
            RaycastHit2D[] allCollider = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            int i = 0;
            if (allCollider.Length == 0)
            {
                if (windProgress)
                {
                    ResetWindOperation();
                }
                return;
            }
            else
            {
                i = allCollider.Length - 1;
            }


            string name = allCollider[i].collider.name;
            if (allCollider[i].collider != null)
            {

                // Touching a tool icon starts the drag and sets its task; the compressor icon also
                // restarts the counter.
                if (name == "OilMouse")
                {
                    followMouseIcon = true;
                    doOil = true;
                    HideGuags();
                }
                if (name == "GassMouse")
                {
                    followMouseIcon = true;
                    doGass = true;
                    HideGuags();
                }
                if (name == "CompressorMouse")
                {
                    followMouseIcon = true;
                    doComperessor = true;
                    HideGuags();
                    ResetWindOperation();
                }

                (allCollider[i].collider.GetComponent<SpriteRenderer>()).GetComponent<SpriteRenderer>();

                // Targets react only while dragging with the matching task set; StartAction keeps
                // a running gauge from being restarted on every frame of contact.
                if (followMouseIcon)
                {
                    if (doOil)
                    {
                        if (name == "Funnel" + car)
                        {
                            PlaySound("Oil");
                            if (!oilGuage.StartAction)
                            {
                                startToolsOperation = true;
                                HideGuags();
                                // Runs when the oil gauge completes: records the task, flashes the
                                // success sign for two seconds and clears doOil, so oil must be
                                // selected again.
                                oilGuage.ShowGuage(() =>
                                {
                                    oilFull = true;
                                    objTrueFinish.gameObject.SetActive(true);
                                    Invoke("ResetFinishSign", 2);
                                    HideHelpArrows();
                                    CheckLevelCompleted();
                                    doOil = false;
                                });
                            }
                        }
                    }


                    if (doGass)
                    {
                        if (name == "Tank" + car)
                        {
                            PlaySound("Gass");
                            if (!fuelGuage.StartAction)
                            {
                                startToolsOperation = true;
                                HideGuags();
                                fuelGuage.ShowGuage(() =>
                                {
                                    fuelFull = true;
                                    objTrueFinish.gameObject.SetActive(true);
                                    Invoke("ResetFinishSign", 2);
                                    HideHelpArrows();
                                    CheckLevelCompleted();
                                    doGass = false;
                                });
                            }
                        }
                    }


                    if (doComperessor)
                    {
                        // Either tire counts. The air gauge callback only sets windFull; the
                        // success or failure sign for air comes from the release check.
                        if (name == "FrontTire1" || name == "BackTire1")
                        {
                            PlaySound("Compressor");
                            if (!windGauge.StartAction)
                            {
                                windProgress = true;
                                startToolsOperation = true;
                                HideGuags();
                                windGauge.ShowGuage(() =>
                                {
                                    windFull = true;
                                    CheckLevelCompleted();
                                    doComperessor = false;
                                });
                            }
                        }
                    }

                }
            }
        }
    }


    void ResetFinishSign()
    {
        objTrueFinish.gameObject.SetActive(false);
        objFalseFinish.gameObject.SetActive(false);
    }
    void CheckLevelCompleted()
    {
        if (oilFull && fuelFull && windFull)
        {
            btnNextLevel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called on release, when the pointer leaves every collider, and when the compressor icon is
    /// touched.
    /// </summary>
    void ResetWindOperation()
    {
        windProgress = false;
        windCounter = 0;
        txtWindProgress.text = "0";
    }

    /// <summary>
    /// Also stops the sound, since each tool's clip plays while its gauge runs.
    /// </summary>
    void HideGuags()
    {
        StopSound();
        windGauge.Hide();
        fuelGuage.Hide();
        oilGuage.Hide();
    }
    void SetMouseSpritePosition()
    {
        if (mouseObj == null)
        {
            return;
        }

        SpriteRenderer sprite = mouseObj.GetComponentInChildren<SpriteRenderer>();

        float y = 0.0f;
        float x = 0.0f;

        y = sprite.sprite.rect.height / sprite.sprite.bounds.size.y;
        x = sprite.sprite.rect.width / sprite.sprite.bounds.size.x;

        if (doOil)
        {
            x = sprite.sprite.rect.width / sprite.sprite.bounds.size.x;
        }
        // The z of 10 is the distance from the camera at which the pointer is projected into the
        // world.
        mouseObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
    }
    /// <summary>
    /// Hides the previous icon and makes obj the one Update drags and snaps back.
    /// </summary>
    public void SetMouseIcon(GameObject obj)
    {
        if (oldMouseObject != null)
        {
            oldMouseObject.SetActive(false);
        }
        oldMouseObject = obj;
        this.mouseObj = obj;
        obj.SetActive(true);
    }

    void DisableTools()
    {
        doOil = false;
        doGass = false;
        doComperessor = false;
        windProgress = false;
    }
    /// <summary>
    /// Starts from no tool, then enables one; only Oil, Gass and Comperesoor match, so any other
    /// name leaves all tools off. Tires pass false because their arrows sit on several child
    /// colliders.
    /// </summary>
    public void SelectTools(string toolsName)
    {
        HideHelpArrows();
        DisableTools();
        mouseBackground.SetActive(true);
        switch (toolsName)
        {
            case "Oil":
                {
                    doOil = true;
                    ShowHelp("Funnel", true);
                    break;
                }
            case "Gass":
                {
                    doGass = true;
                    ShowHelp("Tank", true);
                    break;
                }
            case "Comperesoor":
                {
                    doComperessor = true;
                    ShowHelp("Tires", false);
                    break;
                }
        }
    }

    private void HideHelpArrows()
    {
        HideHelp("Funnel", true);
        HideHelp("Tank", true);
        HideHelp("Tires", false);
    }
    /// <summary>
    /// With singlePoint true the ObjectStatus on the named object is switched; otherwise the one on
    /// each child holding a BoxCollider2D, e.g. every tire under Tires1.
    /// </summary>
    private void HideHelp(string gameObjectName, bool singlePoint)
    {
        GameObject gameObject = GameObject.Find(gameObjectName + car);
        if (singlePoint)
            gameObject.GetComponent<ObjectStatus>().ShowArrow = false;
        else
            foreach (BoxCollider2D s in gameObject.GetComponentsInChildren<BoxCollider2D>())
            {
                s.GetComponent<ObjectStatus>().ShowArrow = false;
            }
    }

    private void ShowHelp(string gameObjectName, bool singlePoint)
    {
        GameObject gameObject = GameObject.Find(gameObjectName + car);
        if (singlePoint)
            gameObject.GetComponent<ObjectStatus>().ShowArrow = true;
        else
            foreach (BoxCollider2D s in gameObject.GetComponentsInChildren<BoxCollider2D>())
            {
                s.GetComponent<ObjectStatus>().ShowArrow = true;
            }
    }



    #region sounds

    /// <summary>
    /// Returns while a clip is playing, so calling it each frame of contact starts the sound once
    /// instead of restarting it; clips load from a Sounds folder under Resources.
    /// </summary>
    void PlaySound(string fileName)
    {
        if (audioFile.isPlaying)
            return;
        audioFile.clip = Resources.Load<AudioClip>("Sounds/" + fileName);
        audioFile.Play();
    }

    void StopSound()
    {
        audioFile.Stop();
    }

    #endregion sounds

    #region next level

    /// <summary>
    /// Loads the Drive scene that follows this stage.
    /// </summary>
    public void NextLevel()
    {
        SceneManager.LoadScene("Drive");
    }

    #endregion next level

    #region advertise 

    private void DoneGiftAd()
    {
        SceneManager.LoadScene("Drive");
    }

    private void FaildGiftAd()
    {

    }

    #endregion advertise

}
