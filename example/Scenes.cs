// What each scene and prefab of the game would hold, with the names and fields that the scripts
// look up. Positions are in world units on a camera that sees 17.8 by 10 units around (0, 0).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene name gets a builder that makes the scene's objects, adds components and fills the
/// public fields that the scripts read; prefabs get builders under a path.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The Loader scene holds five script objects and a camera, with no sprites, panels or
        // colliders.
        Player.AddScene("Loader", () =>
        {
            Cam();
            Add<Loader>(Obj("Loader"));
            Add<Profile>(Obj("Profile"));
            Add<GiftTimer>(Obj("GiftTimer"));
            Add<TaplighHelper>(Obj("TaplighHelper"));
            var myket = Add<MyketHelper>(Obj("MyketHelper"));
            // The two arrays are listed in the same order, four entries each, from coins1 with 500
            // to coins4 with 7000.
            myket.skus = new[] { "coins1", "coins2", "coins3", "coins4" };
            myket.skusValueInGame = new[] { 500, 1200, 3000, 7000 };
        });

        Player.AddScene("Menu", () =>
        {
            Cam();
            var reward = Add<RewardMessage>(Obj("RewardMessage", active: false));
            // The text is a child of the inactive message object, so it stays hidden until the
            // message object is activated.
            reward.txtReward = Txt("txtReward", reward.gameObject);
            var menu = Add<Menu>(Obj("Menu"));
            menu.txtMenuAdTimer = Txt("txtMenuAdTimer");
            menu.aboutPanel = Panel("AboutPanel");
            menu.giftPanel = Panel("GiftPanel");
            menu.exitPanel = Panel("ExitPanel");
            menu.rewardMessage = reward;
            menu.coinPanel = Coins();
        });

        Player.AddScene("SelectCar", () =>
        {
            Cam();
            // The shop object starts inactive and carries its own Image as buyCoinPanel, so
            // showing the shop and showing its panel are one switch.
            var shop = Add<BuyCoin>(Obj("BuyCoin", active: false));
            shop.buyCoinPanel = Add<Image>(shop.gameObject);
            // This coin panel's buyCoinPanel points back at the shop; the coin panels of the other
            // scenes get null there.
            shop.coinPanel = Coins(shop);
            var select = Add<SelectCar>(Obj("SelectCar"));
            // SelectCar and the shop share one CoinPanel instance, so both update the same coin
            // text.
            select.coinPanel = shop.coinPanel;
            select.car = Spr(Obj("Car"), 6, 3);
            select.brand = Spr(Obj("Brand", 0, 3));
            // The buy and video buttons sit on the same spot below the car, both inactive, each
            // with its text as a child.
            select.btnBuy = Add<Button>(Obj("BuyButton", 0, -3, active: false));
            select.txtPrice = Txt("txtPrice", select.btnBuy.gameObject);
            select.btnVideo = Add<Button>(Obj("VideoButton", 0, -3, active: false));
            select.txtVideo = Txt("txtVideo", select.btnVideo.gameObject);
            select.objLock = Obj("Lock", active: false);
        });

        Player.AddScene("Carwash", () =>
        {
            Cam();
            var wash = Add<Carwash>(Obj("Carwash"));
            wash.audioFile = Add<AudioSource>(Obj("Audio"));
            wash.CarSprite = Spr(Obj("Car", 0, 0.5f), 6, 3);
            // Dust1, Dust2 and Bubble are stacked on the same 5 by 1.6 area over the car body;
            // TireDust is a lower strip and GlassDust a small patch up and to the right.
            wash.scratcherDust1 = Card("Dust1", 0, 0.5f, 5, 1.6f);
            wash.scratcherDust2 = Card("Dust2", 0, 0.5f, 5, 1.6f);
            wash.scratcherBubble = Card("Bubble", 0, 0.5f, 5, 1.6f);
            wash.scratcherTireDust = Card("TireDust", 0, -0.8f, 5, 0.8f);
            wash.scratcherGlassDust = Card("GlassDust", 0.5f, 1.6f, 2, 0.6f);
            // Each progress sits on the card it measures; Dust2 gets none, so erasing it raises no
            // progress event.
            wash.hoseProgress = Measure(wash.scratcherDust1);
            wash.scotchProgress = Measure(wash.scratcherBubble);
            wash.brushProgress = Measure(wash.scratcherTireDust);
            wash.napkinProgress = Measure(wash.scratcherGlassDust);
            wash.waterSprite = Spr(Obj("Water", 0, 0.5f));
            // A card and this sprite are both named Bubble, so a lookup by name, such as a
            // GameObject argument to Commands.Call, gets whichever Player.Objects lists first.
            wash.bubbleSprite = Spr(Obj("Bubble", 0, 0.5f), 5, 1.6f);
            wash.bubbleSprite.color = new Color(1, 1, 1, 0);
            Box(wash.bubbleSprite.gameObject, 5, 1.6f);
            wash.mouseBackground = ToolBox("MouseSprite");
            // Only Carwash's tool box gets a collider; the tool boxes of Safkari and Roghan have
            // none.
            Box(wash.mouseBackground, 3, 1.2f);
            // The hose object is also the first mouseObj. The four mouse objects here have sprites
            // but no colliders, unlike the icons that Tool makes.
            wash.objHoseMouse = wash.mouseObj = Spr(Obj("HoseMouse", 0, -3.5f, active: false)).gameObject;
            wash.objScotchMouse = Spr(Obj("ScotchMouse", 0, -3.5f, active: false)).gameObject;
            wash.objBrushMouse = Spr(Obj("BrushMouse", 0, -3.5f, active: false)).gameObject;
            wash.objNapkinMouse = Spr(Obj("NapkinMouse", 0, -3.5f, active: false)).gameObject;
            wash.helpHose = Obj("HelpHose", active: false);
            wash.helpNapkin = Obj("HelpNapkin", active: false);
            wash.helpBrush = Obj("HelpBrush", active: false);
            wash.helpScotch = Obj("HelpScotch", active: false);
            wash.arrowHose = Obj("ArrowHose", active: false);
            wash.arrowNapkin = Obj("ArrowNapkin", active: false);
            wash.arrowBrush = Obj("ArrowBrush", active: false);
            wash.arrowScotch = Obj("ArrowScotch", active: false);
            wash.btnNextLevel = Panel("NextLevel");
            Home();
        });

        Player.AddScene("Safkari", () =>
        {
            Cam();
            var safkari = Add<Safkari>(Obj("Safkari"));
            safkari.audioFile = Add<AudioSource>(Obj("Audio"));
            safkari.mouseBackground = ToolBox("MouseBackground");
            // All four icons overlap exactly at the tool box centre, so a press there hits every
            // one of them that is active, in the order they were made; only HammerMouse is kept in
            // a field.
            safkari.mouseObj = Tool("HammerMouse");
            Tool("PenMouse");
            Tool("WeldingMouse");
            Tool("GlassMouse");
            // At (7, 4) the arrow is near the top right corner of the 17.8 by 10 view, which spans
            // x from -8.9 to 8.9 and y from -5 to 5.
            Spr(Obj("ArrowMain", 7, 4));
            safkari.btnNextLevel = Panel("NextLevel");
            Home();
        });

        Player.AddScene("Roghan", () =>
        {
            Cam();
            var roghan = Add<Roghan>(Obj("Roghan"));
            roghan.audioFile = Add<AudioSource>(Obj("Audio"));
            // The three gauges share one spot and start inactive; each one's Animator sends Finish
            // after it has been active for 3 seconds.
            roghan.oilGuage = Gauge("OilGuage");
            roghan.fuelGuage = Gauge("FuelGuage");
            roghan.windGauge = Gauge("WindGuage");
            roghan.btnNextLevel = Panel("NextLevel");
            roghan.objTrueFinish = Obj("TrueSign", active: false);
            roghan.objFalseFinish = Obj("FalseSign", active: false);
            roghan.txtWindProgress = Txt("txtWindProgress");
            roghan.mouseBackground = ToolBox("MouseBackground");
            roghan.mouseObj = Tool("OilMouse");
            Tool("GassMouse");
            Tool("CompressorMouse");
            Spr(Obj("ArrowMain", 7, 4));
            Home();
        });

        // Drive comes first, so that its Start shows the chosen car before the camera looks for it.
        Player.AddScene("Drive", () =>
        {
            var drive = Add<Drive>(Obj("Drive"));
            // The cars are Car1 to Car15, so arrCars[i] holds Car(i + 1).
            drive.arrCars = Enumerable.Range(1, 15).Select(DriveCar).ToArray();
            drive.Body1 = Person(1);
            drive.Body2 = Person(2);
            drive.Body3 = Person(3);
            drive.Body4 = Person(4);
            drive.Body5 = Person(5);
            // Life1 to Life3 sit at x -8, -7 and -6 along the top edge, so Life1 shares its place
            // with the HomeButton at (-8, 4.5).
            drive.arrLifeAnimator = Enumerable.Range(1, 3).Select(n => Add<Animator>(Obj("Life" + n, n - 9, 4.5f))).ToArray();
            drive.helpPanel = Panel("HelpPanel");
            drive.rewardPanel = Panel("RewardPanel");
            // The coin text is a child of the inactive reward panel and is shown with it.
            drive.txtLevelCoin = Txt("txtLevelCoin", drive.rewardPanel.gameObject);
            drive.audioBeep = Audio("Beep");
            drive.audioBrakes = Audio("Brakes");
            // Unlike Beep and Brakes, Scream is given no clip, so playing it logs "sound" with no
            // name.
            drive.audioScream = Add<AudioSource>(Obj("Scream"));
            drive.coinPanel = Coins();
            var camera = Cam();
            // The ground is a 30 by 1 sprite at y -4 with no collider.
            Add<SmoothFollow2D>(camera.gameObject).ground = Spr(Obj("Ground", 0, -4), 30, 1).gameObject;
            var background = Add<BackgroundController>(Obj("BackgroundController"));
            // The 20-unit tiles abut: centred at 0, 20 and 40, they span -10 to 10, 10 to 30 and
            // 30 to 50.
            background.background1 = Tile(1, 0);
            background.background2 = Tile(2, 20);
            background.background3 = Tile(3, 40);
            background.mainCamera = camera;
            Home();
        });

        for (int n = 1; n <= 15; n++)
        {
            // car is declared inside the loop so each builder keeps its own number; the loop's n
            // is a single variable, and a builder that read it would see 16 once the loop had
            // ended.
            string car = n.ToString();
            Player.AddPrefab("SafkariPerfabs/Car" + car, () =>
            {
                var root = Spr(Obj("Car" + car), 6, 3).gameObject;
                // Each group holds two spots with the same name, mirrored about x = 0; for
                // example, the two Holes sit at (-2, 0) and (2, 0).
                Spots(root, "Holes" + car, "Hole", -2, 0, 2, 0);
                Spots(root, "Colors" + car, "Color", -1, 0.8f, 1, 0.8f);
                Spots(root, "Scratchs" + car, "Scratch", -1, -0.6f, 1, -0.6f);
                Spots(root, "Breaks" + car, "Break", -0.6f, 1.2f, 0.6f, 1.2f);
                return root;
            });
            Player.AddPrefab("RoghankariPerfab/Car" + car, () =>
            {
                var root = Spr(Obj("Car" + car), 6, 3).gameObject;
                Spot(root, "Funnel" + car, 2, 0.8f);
                Spot(root, "Tank" + car, -2.5f, 0.3f);
                // Both tires sit under a Tires child and not directly under the car.
                var tires = Obj("Tires" + car, parent: root);
                Spot(tires, "FrontTire1", 2, -1);
                Spot(tires, "BackTire1", -2, -1);
                return root;
            });
        }
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent. The active
    /// state is applied last; an object whose parent is inactive still stays hidden.
    /// </summary>
    static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        if (parent) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(GameObject o) where T : Component, new() => o.AddComponent<T>();

    static Text Txt(string name, GameObject parent = null) => Add<Text>(Obj(name, parent: parent));

    /// <summary>
    /// Panels start inactive at the origin and carry only an Image.
    /// </summary>
    static Image Panel(string name) => Add<Image>(Obj(name, active: false));

    // A blank sprite, scaled to w by h units.
    static SpriteRenderer Spr(GameObject o, float w = 1, float h = 1)
    {
        var renderer = Add<SpriteRenderer>(o);
        renderer.sprite = new Sprite(o.name);
        o.transform.localScale = new Vector3(w, h, 1);
        return renderer;
    }

    /// <summary>
    /// Collider sizes ignore the transform's scale, so callers pass the same w and h that they gave
    /// Spr.
    /// </summary>
    static void Box(GameObject o, float w, float h, bool trigger = false)
    {
        var box = Add<BoxCollider2D>(o);
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
    }

    /// <summary>
    /// Every scene makes its own Main Camera, centred on (0, 0) at z -10, and Camera.main finds it.
    /// </summary>
    static Camera Cam()
    {
        var camera = Add<Camera>(Obj("Main Camera"));
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    /// <summary>
    /// The clip is loaded from Resources under Sounds/ with the object's name, so Beep and Brakes
    /// are loaded from the same folder.
    /// </summary>
    static AudioSource Audio(string name)
    {
        var audio = Add<AudioSource>(Obj(name));
        audio.clip = Resources.Load<AudioClip>("Sounds/" + name);
        return audio;
    }

    /// <summary>
    /// The Animator raises AddCoinAnimation 0.1 seconds into each play while the panel is active.
    /// The text is a child of the panel at the top right.
    /// </summary>
    static CoinPanel Coins(BuyCoin shop = null)
    {
        var o = Obj("CoinPanel", 6, 4.5f);
        var counting = Add<Animator>(o);
        counting.eventTime = 0.1f;
        counting.eventName = "AddCoinAnimation";
        var coins = Add<CoinPanel>(o);
        coins.txtCoin = Txt("txtCoin", o);
        coins.buyCoinPanel = shop;
        return coins;
    }

    static void Home()
    {
        // The return-menu panel is a separate inactive root object and not a child of the button.
        Add<HomeButton>(Obj("HomeButton", -8, 4.5f)).imgReturnMenu = Panel("ReturnMenu");
    }

    static GameObject ToolBox(string name) => Spr(Obj(name, 0, -3.5f, active: false), 3, 1.2f).gameObject;

    // A tool icon on the tool box, to be pressed and dragged.
    static GameObject Tool(string name)
    {
        var o = Spr(Obj(name, 0, -3.5f, active: false)).gameObject;
        Box(o, 1, 1);
        return o;
    }

    static ScratchCardManager Card(string name, float x, float y, float w, float h)
    {
        // The SpriteRenderer must exist before the ScratchCardManager runs, because the card's
        // erase grid spans the renderer's w by h bounds around (x, y).
        var o = Obj(name, x, y);
        Spr(o, w, h);
        return Add<ScratchCardManager>(o);
    }

    static EraseProgress Measure(ScratchCardManager card)
    {
        var progress = Add<EraseProgress>(card.gameObject);
        progress.card = card;
        return progress;
    }

    static GuageProgress Gauge(string name)
    {
        var o = Obj(name, 6, 2, active: false);
        var animator = Add<Animator>(o);
        animator.eventTime = 3;
        animator.eventName = "Finish";
        return Add<GuageProgress>(o);
    }

    static void Spot(GameObject parent, string name, float x, float y)
    {
        var o = Obj(name, x, y, parent);
        Spr(o, 0.6f, 0.6f);
        Box(o, 0.6f, 0.6f);
        Add<ObjectStatus>(o);
    }

    static void Spots(GameObject root, string group, string name, float x1, float y1, float x2, float y2)
    {
        var o = Obj(group, parent: root);
        Spot(o, name, x1, y1);
        Spot(o, name, x2, y2);
    }

    /// <summary>
    /// The car root is inactive at (0, -3). Its body child gets both wheel joints before
    /// WheelJointCarMovement, which collects them in Awake.
    /// </summary>
    static GameObject DriveCar(int n)
    {
        var car = Obj("Car" + n, 0, -3, active: false);
        var body = Obj("CarBody" + n, parent: car);
        Spr(body, 3, 1.2f);
        Box(body, 3, 1.2f);
        Add<WheelJoint2D>(body);
        Add<WheelJoint2D>(body);
        Add<WheelJointCarMovement>(body);
        return car;
    }

    static Body Person(int n)
    {
        var o = Obj("Body" + n, 0, -3, active: false);
        Spr(o, 0.8f, 1.8f);
        // The person's box is a trigger, so it only reports overlaps.
        Box(o, 0.8f, 1.8f, true);
        Add<Animator>(o);
        return Add<Body>(o);
    }

    static BackgroundInfo Tile(int n, float x)
    {
        var o = Obj("Background" + n, x, 0);
        Spr(o, 20, 10);
        return Add<BackgroundInfo>(o);
    }
}
