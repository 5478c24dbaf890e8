/*
 * Car-wash minigame: four tool buttons choose a tool, and dragging its icon unlocks only the
 * scratch layers that tool may erase. Each frame the pointer is raycast; touching the icon calls
 * CheckLayers, and releasing locks every layer and sends the icon back. Erase-progress events set
 * four finish flags, and once all four are set the next-level button appears. bubbleAlpha and
 * bubblePercent are shared by Update and CheckLayers to fade foam in and reset it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Carwash : MonoBehaviour
{
    public AudioSource audioFile;

    public SpriteRenderer CarSprite;
    public ScratchCardManager scratcherDust1;
    public ScratchCardManager scratcherDust2;
    public ScratchCardManager scratcherBubble;
    public ScratchCardManager scratcherTireDust;
    public ScratchCardManager scratcherGlassDust;

    public EraseProgress scotchProgress;
    public EraseProgress hoseProgress;
    public EraseProgress brushProgress;
    public EraseProgress napkinProgress;

    public GameObject mouseObj;
    public Image btnNextLevel;
    public SpriteRenderer waterSprite;
    public SpriteRenderer bubbleSprite;

    public GameObject objHoseMouse;
    public GameObject objNapkinMouse;
    public GameObject objScotchMouse;
    public GameObject objBrushMouse;

    public GameObject helpHose;
    public GameObject helpNapkin;
    public GameObject helpBrush;
    public GameObject helpScotch;

    public GameObject arrowHose;
    public GameObject arrowNapkin;
    public GameObject arrowBrush;
    public GameObject arrowScotch;
    public GameObject mouseBackground;

    float timer = 0;
    float waterAlpha = 0;
    float bubbleAlpha = 0;
    float hosePercent = 0f;
    float scotchPercent = 0f;
    float brushPercent = 0f;
    float napkinPercent = 0f;
    bool finishDust1, finishDust2, finishTire, finishGlass;

    bool doHose = false;
    bool doNapkin = false;
    bool doScotch = false;
    bool doBrush = false;
    bool followMouseIcon = false;

    Vector3 firstMousePosition;
    string car;

    void Start()
    {
        firstMousePosition = mouseObj.transform.position;

        scotchProgress.OnProgress += ScotchProgress_OnProgress;
        napkinProgress.OnProgress += NapkinProgress_OnProgress;
        brushProgress.OnProgress += BrushProgress_OnProgress;
        hoseProgress.OnProgress += HoseProgress_OnProgress;

        car = Profile.Instance.Car.ToString();
        CarSprite.sprite = Resources.Load<Sprite>("Cars/" + car + "/Car");
        // Every layer is started for the same car number and then locked until a tool's icon is
        // grabbed.
        scratcherDust1.StartLayer(car, "Dust1");
        scratcherDust2.StartLayer(car, "Dust2");
        scratcherBubble.StartLayer(car, "Bubble");
        scratcherTireDust.StartLayer(car, "TireDust");
        scratcherGlassDust.StartLayer(car, "GlassDust");

        scratcherDust1.lockLayer = true;
        scratcherDust2.lockLayer = true;
        scratcherBubble.lockLayer = true;
        scratcherTireDust.lockLayer = true;
        scratcherGlassDust.lockLayer = true;
    }

    private void HoseProgress_OnProgress(float progress)
    {
        // Progress is rounded to whole percent before the test, so 0.704 gives 70 and fails, while
        // 0.706 gives 71 and passes.
        hosePercent = Mathf.Round(progress * 100);
        if (hosePercent > 70)
            finishDust1 = true;

        CheckLevelStatus();
    }

    private void BrushProgress_OnProgress(float progress)
    {
        brushPercent = Mathf.Round(progress * 100);
        // Brush and napkin need only more than 20 percent, while hose and scotch need more than
        // 70.
        if (brushPercent > 20)
            finishTire = true;

        CheckLevelStatus();
    }

    private void ScotchProgress_OnProgress(float progress)
    {
        // Scotch progress is kept in bubblePercent, which CheckLayers reads to decide when to
        // reset the foam.
        bubblePercent = Mathf.Round(progress * 100);
        if (bubblePercent > 70)
            finishDust2 = true;

        CheckLevelStatus();
    }

    private void NapkinProgress_OnProgress(float progress)
    {
        napkinPercent = Mathf.Round(progress * 100);
        if (napkinPercent > 20)
            finishGlass = true;

        CheckLevelStatus();
    }

    void CheckLevelStatus()
    {
        if (finishDust1 && finishDust2 && finishGlass && finishTire)
            btnNextLevel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts at 100, and Update sets it to 0 while foam is being applied.
    /// </summary>
    float bubblePercent = 100;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (mouseObj == null)
                return;

            // Releasing the button locks every layer, so nothing is erased until the icon is
            // grabbed again.
            LockLayers();
            followMouseIcon = false;
            mouseObj.transform.position = firstMousePosition;
            StopSound();
        }

        if (Input.GetMouseButton(0))
        {
            if (followMouseIcon)
            {
                mouseBackground.gameObject.SetActive(false);
                SetMouseSpritePosition();
            }
            // With a zero direction the ray only tests what lies under the pointer; the last entry
            // of the hits is the one checked.
            var hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            int indx = 0;
            if (hit.Length == 0)
                return;


            indx = hit.Length - 1;

            if (hit[indx].collider != null)
            {
                if (hit[indx].collider.name == "MouseSprite")
                {
                    // Grabbing the icon starts the follow and opens the chosen tool's layers;
                    // touching anything else hides the help arrows.
                    CheckLayers();
                }
                else
                {
                    HideHelpArrows();
                }

                if (hit[indx].collider.name == "Bubble")
                {
                    if (doScotch)
                    {
                        if (followMouseIcon)
                        {
                            // PlaySound returns while a clip is playing, so calling it every frame
                            // does not restart the sound.
                            PlaySound("Bubble");
                            bubblePercent = 0;
                            if (bubbleAlpha >= 1.0f)
                            {
                                return;
                            }
                            // Alpha grows by 0.012 each time more than 0.01 seconds have gathered,
                            // at most once per frame, so it needs about 84 steps to reach 1.
                            timer += Time.deltaTime;
                            if (timer > 0.01f)
                            {
                                bubbleAlpha += 0.012f;
                                timer = 0;
                                Color color = bubbleSprite.color;
                                bubbleSprite.color = new Color(color.r, color.g, color.b, bubbleAlpha);
                            }
                        }
                    }
                }
            }

        }
    }

    private void SetMouseSpritePosition()
    {
        if (mouseObj == null)
            return;

        float height = 0;
        float width = 0;

        if (doHose)
        {
            SpriteRenderer spriteRenderer;
            spriteRenderer = mouseObj.GetComponentInChildren<SpriteRenderer>();
            // Pixel size divided by world size gives pixels per world unit on each axis, and half
            // of it offsets the icon in screen pixels: a sprite 200 pixels and 2 units tall gives
            // 100, moving the icon 50 pixels down.
            height = spriteRenderer.sprite.rect.height / spriteRenderer.sprite.bounds.size.y;
            width = spriteRenderer.sprite.rect.width / spriteRenderer.sprite.bounds.size.x;
        }
        // The z of 10 sets the depth from the camera at which the screen point is placed.
        mouseObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x + width / 2, Input.mousePosition.y - height / 2, 10));
    }


    void LockLayers()
    {
        scratcherDust1.lockLayer = true;
        scratcherDust2.lockLayer = true;
        scratcherBubble.lockLayer = true;
        scratcherTireDust.lockLayer = true;
        scratcherGlassDust.lockLayer = true;
    }

    void CheckLayers()
    {
        followMouseIcon = true;
        // Everything is locked first so that only the current tool's layers open.
        LockLayers();

        if (doHose)
        {
            PlaySound("Water");
            scratcherDust1.lockLayer = false;

            // Once foam has been applied, the hose also opens both dust layers and the foam layer,
            // and ends the scotch tool.
            if (bubbleAlpha > 0)
            {
                doScotch = false;
                scratcherDust1.lockLayer = false;
                scratcherDust2.lockLayer = false;
                scratcherBubble.lockLayer = false;
            }
        }

        if (doScotch)
        {
            // Scotch progress above 70 means the foam has been erased far enough, so the foam
            // sprite and its scratch card are reset for another pass.
            if (bubblePercent > 70)
            {
                bubbleSprite.color = new Color(255, 255, 255, 0);
                bubbleAlpha = 0;
                scratcherBubble.ResetScratchCard();
            }
        }

        if (doBrush)
        {
            PlaySound("Brush");
            scratcherTireDust.lockLayer = false;
        }
        if (doNapkin)
        {
            PlaySound("Napkin");
            scratcherGlassDust.lockLayer = false;
        }
    }

    private void DisableTools()
    {
        doBrush = false;
        doHose = false;
        doNapkin = false;
        doScotch = false;

        HideHelpArrows();
    }

    private void HideHelpArrows()
    {
        arrowBrush.SetActive(false);
        arrowHose.SetActive(false);
        arrowNapkin.SetActive(false);
        arrowScotch.SetActive(false);
    }

    public void Water()
    {
        // Each tool button clears every tool flag and arrow first, so only one tool is active at a
        // time.
        DisableTools();
        arrowHose.SetActive(true);
        SetMouseIcon(objHoseMouse);
        doHose = true;
        doScotch = false;
    }

    public void Bubble()
    {
        DisableTools();
        arrowScotch.SetActive(true);
        SetMouseIcon(objScotchMouse);
        doScotch = true;
    }

    public void Tire()
    {
        DisableTools();
        arrowBrush.SetActive(true);
        SetMouseIcon(objBrushMouse);
        doBrush = true;
    }

    public void Glass()
    {
        DisableTools();
        arrowNapkin.SetActive(true);
        SetMouseIcon(objNapkinMouse);
        doNapkin = true;
    }

    void SetMouseIcon(GameObject obj)
    {
        // All tool icons are hidden and the chosen one becomes mouseObj, the object that follows
        // the pointer and returns to firstMousePosition on release.
        objHoseMouse.gameObject.SetActive(false);
        objScotchMouse.gameObject.SetActive(false);
        objBrushMouse.gameObject.SetActive(false);
        objNapkinMouse.gameObject.SetActive(false);
        mouseBackground.SetActive(true);
        mouseObj = obj;
        obj.SetActive(true);
    }

    void PlaySound(string fileName)
    {
        if (audioFile.isPlaying)
            return;
        // Clips are loaded by name from the Sounds folder in Resources.
        audioFile.clip = Resources.Load<AudioClip>("Sounds/" + fileName);
        audioFile.Play();
    }
    void StopSound()
    {
        audioFile.Stop();
    }
    public void NextLevel()
    {
        SceneManager.LoadScene("Safkari");
    }

}
