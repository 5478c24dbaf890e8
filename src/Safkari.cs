/*
 * Runs the bodywork stage for the car chosen in Profile. Start spawns that car's prefab, finds its
 * four groups of damage marks and turns all their colliders off; SelectTools then enables only the
 * chosen tool's group and arrows its unfinished marks. While the mouse is held, Update drags the
 * tool icon and fades whichever matching mark is under the pointer. A mark faded to zero alpha is
 * set completed on its ObjectStatus, and when every mark in all four groups is completed the
 * next-level button appears, and NextLevel moves on to the Roghan scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Safkari : MonoBehaviour
{
    public AudioSource audioFile;
    bool doHammer, doPen, doWelding, doGlass;
    bool finishHammer, finishPen, finishWelding, finishGlass;
    bool followMouseIcon = false;
    public GameObject mouseBackground;


    Vector3 firstMousePosition;
    public GameObject mouseObj;
    GameObject hammersObject, penObjects, weldingObjects, GlassObjects;

    public Image btnNextLevel;

    BoxCollider2D[] arrHoles;
    BoxCollider2D[] arrColors;
    BoxCollider2D[] arrScratchs;
    BoxCollider2D[] arrBreaks;

    string car;

    float timer = 0;
    float alpha;
    GameObject oldMouseObject;
    // Start is called before the first frame update
    void Start()
    {
        car = Profile.Instance.Car.ToString();
        Instantiate(Resources.Load("SafkariPerfabs/Car" + car) as GameObject).transform.position = new Vector3(0, 0.5f, 0);

        // Each group is found by name plus the car number, e.g. car 1 needs Holes1, Colors1,
        // Scratchs1 and Breaks1 in the spawned prefab.
        hammersObject = GameObject.Find("Holes" + car);
        penObjects = GameObject.Find("Colors" + car);
        weldingObjects = GameObject.Find("Scratchs" + car);
        GlassObjects = GameObject.Find("Breaks" + car);

        arrHoles = hammersObject.GetComponentsInChildren<BoxCollider2D>();
        arrColors = penObjects.GetComponentsInChildren<BoxCollider2D>();
        arrScratchs = weldingObjects.GetComponentsInChildren<BoxCollider2D>();
        arrBreaks = GlassObjects.GetComponentsInChildren<BoxCollider2D>();
        // With every mark's collider off, nothing can be repaired until SelectTools enables one
        // group.
        DisableAllBoxCollider();

        firstMousePosition = mouseObj.transform.position;
        HideHelpArrows();
    }

    void DisableAllBoxCollider()
    {
        DisableBoxCollider(arrHoles);
        DisableBoxCollider(arrColors);
        DisableBoxCollider(arrScratchs);
        DisableBoxCollider(arrBreaks);
    }

    void DisableBoxCollider(BoxCollider2D[] arrBoxColliders)
    {
        foreach (var item in arrBoxColliders)
        {
            item.enabled = false;
        }
    }
    void EnableBoxCollider(BoxCollider2D[] arrBoxColliders)
    {
        foreach (var item in arrBoxColliders)
        {
            item.enabled = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Release ends the drag and stops the sound; the icon returns to the position recorded
        // from the first icon in Start.
        if (Input.GetMouseButtonUp(0))
        {
            if (mouseObj == null)
            {
                return;
            }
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

            // A zero-length ray returns every 2D collider under the pointer; only the last entry
            // is handled.
            RaycastHit2D[] allCollider = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            int i = 0;
            if (allCollider.Length == 0)
            {
                return;
            }
            else
            {
                i = allCollider.Length - 1;
            }

            string name = allCollider[i].collider.name;
            if (allCollider[i].collider != null)
            {

                // Touching any tool icon starts the drag; which marks respond still depends on the
                // do flag set by SelectTools.
                if (name == "WeldingMouse" || name == "PenMouse" || name == "GlassMouse" || name == "HammerMouse")
                    followMouseIcon = true;

                SpriteRenderer clickedObjectSprite = allCollider[i].collider.GetComponent<SpriteRenderer>();

                // Marks are matched by exact name, so each mark object must be named Hole, Color,
                // Scratch or Break; the do flag keeps a mark from reacting to another tool.
                switch (name)
                {
                    case "Hole":
                        {
                            if (doHammer && followMouseIcon)
                            {
                                PlaySound("Hammer");
                                ChangeAlpha(clickedObjectSprite);
                            }

                            break;
                        }
                    case "Color":
                        {
                            if (doPen && followMouseIcon)
                            {
                                PlaySound("Pen");
                                ChangeAlpha(clickedObjectSprite);
                            }
                            break;
                        }
                    case "Scratch":
                        {
                            if (doWelding && followMouseIcon)
                            {
                                PlaySound("Welding");
                                ChangeAlpha(clickedObjectSprite);
                            }
                            break;
                        }
                    case "Break":
                        {
                            if (doGlass && followMouseIcon)
                            {
                                PlaySound("Glass");
                                ChangeAlpha(clickedObjectSprite);
                            }
                            break;
                        }
                }
            }
        }
    }



    /// <summary>
    /// Fades the mark under the tool: once more than 0.01 s has built up, alpha drops by 0.012, at
    /// most one step per frame. E.g. at 60 frames per second every frame steps, so an opaque mark
    /// needs 84 frames, about 1.4 s. The timer is shared by all marks.
    /// </summary>
    void ChangeAlpha(SpriteRenderer sprite)
    {
        if (!followMouseIcon)
            return;
        alpha = sprite.color.a;
        // A fully faded mark loses its arrow and counts as completed; the level check then runs
        // through Finish's callback.
        if (alpha <= 0.0f)
        {
            ObjectStatus objS = sprite.GetComponent<ObjectStatus>();
            objS.ShowArrow = false;
            objS.IsCompeleted = true;
            objS
                .Finish(() =>
                {
                    if (CheckLevelCompeleted())
                    {
                        btnNextLevel.gameObject.SetActive(true);
                    }
                });
        }

        timer += Time.deltaTime;
        if (timer > 0.01f)
        {
            alpha = alpha - 0.012f;
            timer = 0;
            Color c;
            c = sprite.color;
            sprite.color = new Color(c.r, c.g, c.b, alpha);
        }
    }

    void CheckLayers()
    {

        followMouseIcon = true;
    }
    void DisableTools()
    {
        this.doHammer = false;
        doGlass = false;
        doWelding = false;
        doPen = false;
    }
    /// <summary>
    /// Resets tools and colliders, then enables only the chosen group, so the raycast cannot hit
    /// another tool's marks; an unknown name leaves everything off.
    /// </summary>
    public void SelectTools(string toolsName)
    {
        HideHelpArrows();
        DisableTools();
        mouseBackground.SetActive(true);
        DisableAllBoxCollider();
        switch (toolsName)
        {
            case "Hammer":
                {
                    EnableBoxCollider(arrHoles);
                    doHammer = true;
                    ShowHelp(hammersObject);
                    break;
                }
            case "Pen":
                {
                    EnableBoxCollider(arrColors);
                    doPen = true;
                    ShowHelp(penObjects);
                    break;
                }
            case "Welding":
                {
                    EnableBoxCollider(arrScratchs);
                    doWelding = true;
                    ShowHelp(weldingObjects);
                    break;
                }
            case "Glass":
                {
                    EnableBoxCollider(arrBreaks);
                    doGlass = true;
                    ShowHelp(GlassObjects);
                    break;
                }
        }
    }

    /// <summary>
    /// Offsets the icon from the pointer by half the sprite's pixel size divided by its world size,
    /// e.g. 100 px over 1 unit gives 50 px. Hammer and welding go right and down, pen only down
    /// after subtracting 5, and glass sits on the pointer.
    /// </summary>
    void SetMouseSpritePosition()
    {
        if (mouseObj == null)
        {
            return;
        }

        float y = 0.0f;
        float x = 0.0f;

        SpriteRenderer sprite = mouseObj.GetComponentInChildren<SpriteRenderer>();

        if (doHammer || doWelding)
        {
            y = sprite.sprite.rect.height / sprite.sprite.bounds.size.y;
            x = sprite.sprite.rect.width / sprite.sprite.bounds.size.x;
        }

        if (doPen)
        {
            y = sprite.sprite.rect.height / sprite.sprite.bounds.size.y - 5;
        }

        mouseObj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x + (x / 2), Input.mousePosition.y - (y / 2), 10));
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


    private void HideHelpArrows()
    {
        foreach (ObjectStatus s in hammersObject.GetComponentsInChildren<ObjectStatus>())
        {
            s.ShowArrow = false;
        }
        foreach (ObjectStatus s in penObjects.GetComponentsInChildren<ObjectStatus>())
        {
            s.ShowArrow = false;
        }
        foreach (ObjectStatus s in weldingObjects.GetComponentsInChildren<ObjectStatus>())
        {
            s.ShowArrow = false;
        }
        foreach (ObjectStatus s in GlassObjects.GetComponentsInChildren<ObjectStatus>())
        {
            s.ShowArrow = false;
        }
    }

    /// <summary>
    /// Arrows only marks still visible; faded ones get theirs turned off. Every SpriteRenderer
    /// under the group needs an ObjectStatus.
    /// </summary>
    private void ShowHelp(GameObject gameObject)
    {
        foreach (SpriteRenderer s in gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            if (s.color.a <= 0)
                s.GetComponent<ObjectStatus>().ShowArrow = false;
            else
                s.GetComponent<ObjectStatus>().ShowArrow = true;
        }
    }
    /// <summary>
    /// True only when every ObjectStatus in all four groups is completed; returns false at the
    /// first unfinished one, and an empty group counts as done.
    /// </summary>
    private bool CheckLevelCompeleted()
    {
        foreach (var s in hammersObject.GetComponentsInChildren<ObjectStatus>())
        {
            if (s.IsCompeleted == false)
                return false;
        }

        foreach (var s in penObjects.GetComponentsInChildren<ObjectStatus>())
        {
            if (s.IsCompeleted == false)
                return false;
        }

        foreach (var s in weldingObjects.GetComponentsInChildren<ObjectStatus>())
        {
            if (s.IsCompeleted == false)
                return false;
        }

        foreach (var s in GlassObjects.GetComponentsInChildren<ObjectStatus>())
        {
            if (s.IsCompeleted == false)
                return false;
        }
        return true;
    }

    #region sounds

    /// <summary>
    /// Returns while a clip plays, so calling it each frame of contact starts the sound once; clips
    /// load from Sounds under Resources.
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
    /// Loads Roghan, the next stage.
    /// </summary>
    public void NextLevel()
    {
        SceneManager.LoadScene("Roghan");

    }

    #endregion next level

}
