// The Unity player's part, as far as the game needs it: builds the scene out of blank placeholders
// (no art, no layout beyond what the logic needs) and registers the assets Resources.Load serves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in one Build call. The static fields set early in Build are read by the
/// helpers that build the rooms, so the camera and drag layer must exist before any room is made.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Wire fills a field only when its type, or its array's element type, is exactly one of these.
    /// Subclasses such as custom components are left alone.
    /// </summary>
    static readonly Type[] EngineTypes =
    {
        typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Image), typeof(Text), typeof(Button),
        typeof(CanvasGroup), typeof(Scrollbar), typeof(InputField), typeof(Camera), typeof(Animator), typeof(Animation), typeof(Sprite),
    };

    /// <summary>Lengths of the arrays the scene wires with blanks, from the indices the rooms use.</summary>
    static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
    {
        ["Room1_3.targetPos"] = 5, ["Room1_3.riceDumpling"] = 5, ["Room1_3.midPerson"] = 5, ["Room1_3.leftPerson"] = 5, ["Room1_3.rightPerson"] = 5,
        ["Room1_4.box1"] = 3, ["Room1_4.box2"] = 3, ["Room1_4.box3"] = 3, ["Room1_4.childRoot"] = 8, ["Room1_4.enemyRoot"] = 5,
        ["Room1_5.LeftKid"] = 4, ["Room1_5.MidKid"] = 6, ["Room1_5.RightKid"] = 4, ["Room1_5.child"] = 10, ["Room1_5.ballTransforms"] = 11,
        ["Room1_5.stickBallPath"] = 3, ["Room1_5.CXKs"] = 8, ["Room1_5.CXKBallpoints"] = 12, ["Room1_5.dropBannpath"] = 6,
        ["Room1_6.DefaultTeng"] = 2, ["Room1_6.Teng"] = 2, ["Room1_6.monkeyPoints"] = 1, ["Room1_6.birds"] = 2, ["Room1_6.monkeys"] = 1,
        ["Room1_6.child"] = 1, ["Room1_6.roaps"] = 1, ["Room1_7.other"] = 6, ["Room1_7.child"] = 6,
        ["Room1_8.midChilds"] = 4, ["Room1_8.leftChilds"] = 3, ["Room1_8.rightChilds"] = 3, ["Room1_8.didis"] = 2,
        ["Room1_9.child"] = 9, ["Room1_9.grandma"] = 2, ["Room1_9.wolf"] = 3, ["Room1_9.beetarget1"] = 3, ["Room1_9.beetarget2"] = 3,
        ["Room1_10.oils"] = 4, ["Room1_10.childs"] = 4, ["LevelTipPanel.tips"] = 3,
    };

    /// <summary>
    /// Each name becomes an AudioClip registered under "Sounds/&lt;name&gt;": 44100 samples, one
    /// channel at 44100 Hz, so one second long.
    /// </summary>
    static readonly string[] Sounds =
    {
        "BGM", "ClickJump", "ClickNoJump", "wrong", "change", "1_Rain", "1_OpenUmberlla", "1_Rainbow",
        "2_OpenDoor", "2_CloseDoor", "2_bell", "OpenCloseDoor", "ClickDoor",
    };

    /// <summary>
    /// One array per level. Build turns each into a RoomManager.LevelTips in the same order.
    /// </summary>
    static readonly string[][] LevelTips =
    {
        new[] { "先拿到雨伞", "在乌云飘过来之前把雨伞给小孩" },
        new[] { "把大兔子拿出来", "把大兔子放到它的位置上", "别碰铃铛和黑板擦" },
        new[] { "用放大镜看看哪个粽子是烫的", "把烫的粽子转到旁边的人面前再吃" },
        new[] { "箱子里的武器都不管用", "拿敌人的枪对付敌人", "犹豫，就会败北" },
        new[] { "先把鸟赶走", "再用香蕉引来猴子" },
        new[] { "拿走爸爸的拖把", "用拖把拖地", "别去碰球" },
        new[] { "先开门迎客", "把装着钱的红包给客人" },
        new[] { "把蛋糕给弟弟，再给他叉子", "把游戏机给弟弟", "关上礼物再按两次O" },
        new[] { "先请爷爷帮忙", "再带小孩回家" },
        new[] { "把YJS拿出来", "让YJS坐到座位上" },
    };

    static Camera uiCamera;
    static Transform dragLayer;
    /// <summary>
    /// Counts targets across all rooms, so every target gets its own grid slot.
    /// </summary>
    static int targetCount;

    /// <summary>Builds the scene and starts it: Launch is activated last, so UIRoot and UICamera are there for its Awake.</summary>
    public static void Build()
    {
        // Sounds are registered before any object becomes active.
        foreach (var sound in Sounds)
            EngineHost.RegisterAsset("Sounds/" + sound, AudioClip.Create(sound, 44100, 1, 44100, false));

        new GameObject("UIRoot");
        var ui = new GameObject("UI");
        var cameraObject = Child(ui.transform, "UICamera");
        cameraObject.tag = "UICamera";
        uiCamera = cameraObject.AddComponent<Camera>();

        var canvas = new GameObject("Canvas");
        // The canvas stays inactive while its children are built. No Awake or OnEnable under it
        // runs until every field is wired and it is switched on below.
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        var rooms = Child(canvas.transform, "Rooms").transform;
        dragLayer = Child(canvas.transform, "DragLayer").transform;

        var dragItemRoot = Child(canvas.transform, "DragItemRoot").AddComponent<DragItemRoot>();
        // The closed anchor sits at the bar's own height. The open one is 100 units higher.
        dragItemRoot.transform.position = new Vector3(0, -500, 0);
        dragItemRoot.DragItemRootClose = (RectTransform)Child(canvas.transform, "DragItemRootClose").transform;
        dragItemRoot.DragItemRootClose.position = new Vector3(0, -500, 0);
        dragItemRoot.DragItemRootOpen = (RectTransform)Child(canvas.transform, "DragItemRootOpen").transform;
        dragItemRoot.DragItemRootOpen.position = new Vector3(0, -400, 0);
        Wire(dragItemRoot);

        var tipPanel = Child(canvas.transform, "TipPanel").AddComponent<TipPanel>();
        tipPanel.image = tipPanel.gameObject.AddComponent<Image>();
        var textManager = Child(canvas.transform, "Text").AddComponent<TextManager>();
        textManager.text = textManager.gameObject.AddComponent<Text>();
        Child(canvas.transform, "Tips").AddComponent<Tips>();

        var roomManager = Child(canvas.transform, "RoomManager").AddComponent<RoomManager>();
        roomManager.dragItemRoot = dragItemRoot;
        roomManager.tipPanel = tipPanel;
        var change = Child(canvas.transform, "change");
        roomManager.change = change.AddComponent<Animation>();
        change.AddComponent<RotateSelf>();
        change.SetActive(false);
        // The list order is what RoomManager indexes: Room1_6 comes fifth and Room1_5 sixth.
        roomManager.rooms = new List<BaseRoom>
        {
            Room1_1(rooms), Room1_2(rooms), Room1_3(rooms), Room1_4(rooms), Room1_6(rooms),
            Room1_5(rooms), Room1_7(rooms), Room1_8(rooms), Room1_9(rooms), Room1_10(rooms),
        };
        roomManager.levelTips = LevelTips.Select(t => new RoomManager.LevelTips { tips = t.ToList() }).ToList();
        Wire(roomManager);

        RegisterPanels();
        canvas.SetActive(true);

        var launchObject = new GameObject("Launch");
        // The component is added while its object is inactive, so gameType is already set when
        // activation runs Launch's Awake.
        launchObject.SetActive(false);
        launchObject.AddComponent<Launch>().gameType = GameType.hasADnoPay;
        launchObject.SetActive(true);
    }

    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        // Passing false keeps local values, so the child sits at its parent's local origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Gives every empty engine-typed field (public or [SerializeField]) a blank child named after it,
    /// with a blank Image and the field's component; array elements are named field[i].
    /// </summary>
    static void Wire(Component component)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // DeclaredOnly together with the walk up to MonoBehaviour reaches private [SerializeField]
        // fields declared in base classes too.
        for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (var field in type.GetFields(flags))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                var elementType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                if (!EngineTypes.Contains(elementType)) continue;
                var value = field.GetValue(component);
                // Only null fields are filled. Callers that set a field before calling Wire keep
                // their own value.
                if (!field.FieldType.IsArray && value == null)
                {
                    field.SetValue(component, Blank(component.transform, field.Name, elementType));
                }
                else if (field.FieldType.IsArray && (value == null || ((Array)value).Length == 0))
                {
                    // The key is the declaring type's name plus the field name. For example,
                    // "Room1_3.targetPos" gives five blanks; a missing key leaves the length at 0
                    // and the field gets an empty array.
                    ArrayLengths.TryGetValue(type.Name + "." + field.Name, out int length);
                    var array = Array.CreateInstance(elementType, length);
                    // Elements are named after the field with their index, such as "child[0]".
                    for (int i = 0; i < length; i++) array.SetValue(Blank(component.transform, field.Name + "[" + i + "]", elementType), i);
                    field.SetValue(component, array);
                }
            }
        }
    }

    static object Blank(Transform parent, string name, Type type)
    {
        // A Sprite is made without an object. Every other blank gets a child with an Image, and
        // then the requested part: the object itself, its transform (also for RectTransform), that
        // Image, or a newly added component.
        if (type == typeof(Sprite)) return new Sprite { name = name };
        var go = Child(parent, name);
        var image = go.AddComponent<Image>();
        if (type == typeof(GameObject)) return go;
        if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
        if (type == typeof(Image)) return image;
        return go.AddComponent(type);
    }

    static T Room<T>(Transform rooms) where T : BaseRoom
    {
        var go = Child(rooms, typeof(T).Name);
        // The room starts inactive, so its Awake waits until the room is shown.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>A target the room's items are dropped on: a blank object of the room, 60 apart from every other.</summary>
    static Transform Target(BaseRoom room, string name)
    {
        var target = (Transform)Blank(room.transform, name, typeof(Transform));
        targetCount++;
        // The count goes up first. Target 1 lands at (260, 200), target 9 at (740, 200) and target
        // 10 at (200, 260): ten to a row, 60 apart.
        target.position = new Vector3(200 + 60 * (targetCount % 10), 200 + 60 * (targetCount / 10), 0);
        return target;
    }

    /// <summary>An item template, inactive under its room, set into the room's field of that name.</summary>
    static T Item<T>(BaseRoom room, string field, params Transform[] targets) where T : DragItem
    {
        var go = Child(room.transform, field);
        go.SetActive(false);
        var item = go.AddComponent<T>();
        // Each item gets a blank image, the shared drag layer and the UI camera. It is stored in
        // the room's public field of the given name, so that name must match a field exactly.
        item._image = (Image)Blank(go.transform, "_image", typeof(Image));
        item.parent = dragLayer;
        item._camera = uiCamera;
        item.targetTrans = targets;
        room.GetType().GetField(field).SetValue(room, item);
        return item;
    }

    static BaseRoom Room1_1(Transform rooms)
    {
        var room = Room<Room1_1>(rooms);
        room.cloudStartPos = new Vector3(600, 0, 0);
        room.cloudSpeed = new Vector3(-100, 0, 0);
        room.startRainX = 300;
        room.failueX = 0;
        room.successX = -100;
        Item<Umberlla>(room, "Umberlla", Target(room, "Kid")).Child = room.Umberlla.targetTrans[0];
        room.rainFactory = Child(room.transform, "rainFactory").AddComponent<RainFactory>();
        // Wire runs after the item and rainFactory are set, so it keeps them. It then fills
        // cloudRectTransform, which the lines below hand to the factory.
        Wire(room);
        var drop = (GameObject)Blank(room.rainFactory.transform, "RainPre", typeof(GameObject));
        // The raindrop template is kept inactive.
        drop.SetActive(false);
        drop.AddComponent<RainPre>().speed = new Vector3(0, -300, 0);
        room.rainFactory.prefab = (RectTransform)drop.transform;
        room.rainFactory.Length = 100;
        room.rainFactory.cloudRoot = room.cloudRectTransform;
        Wire(room.rainFactory);
        return room;
    }

    static BaseRoom Room1_2(Transform rooms)
    {
        var room = Room<Room1_2>(rooms);
        Item<BigRabbit>(room, "bigRabbit", Target(room, "RabbitPlace")).target = room.bigRabbit.targetTrans[0];
        room.m_Animator = room.gameObject.AddComponent<Animator>();
        // Each clip lasts 1 and, except "default", fires at its end an event naming ShowFail or
        // ShowWin. Those methods show their panel after a further one-second timer.
        room.m_Animator.clips = new[] { Clip("default", null), Clip("Fail1", "ShowFail"), Clip("Fail2", "ShowFail"), Clip("Success", "ShowWin") };
        Wire(room);
        return room;
    }

    static AnimationClip Clip(string name, string endEvent)
    {
        var clip = new AnimationClip { name = name, length = 1 };
        if (endEvent != null) clip.AddEvent(new AnimationEvent { functionName = endEvent, time = 1 });
        return clip;
    }

    static BaseRoom Room1_3(Transform rooms)
    {
        var room = Room<Room1_3>(rooms);
        Item<Magnifier>(room, "magnifierItem", Target(room, "Dumpling")).target = room.magnifierItem.targetTrans[0];
        // The magnifier is a blank object nested under its own holder child of the room.
        room.magnifier = (GameObject)Blank(Child(room.transform, "magnifierHolder").transform, "magnifier", typeof(GameObject));
        Wire(room);
        return room;
    }

    static BaseRoom Room1_4(Transform rooms)
    {
        var room = Room<Room1_4>(rooms);
        var enemy = Target(room, "Enemy");
        string[] boxWeapons = { "qiang", "dun", "jian" };
        // The three box weapons get indices 1 to 3, and all of them aim at the same enemy target.
        for (int i = 0; i < boxWeapons.Length; i++)
        {
            var weapon = Item<ErrorWeaphon>(room, boxWeapons[i], enemy);
            weapon.index = i + 1;
            weapon.target = enemy;
        }
        Item<CorrectWeaphon>(room, "gun2", enemy).target = enemy;
        Wire(room);
        return room;
    }

    static BaseRoom Room1_5(Transform rooms)
    {
        var room = Room<Room1_5>(rooms);
        Item<Mop>(room, "dragItemMop", Target(room, "Floor")).target = room.dragItemMop.targetTrans[0];
        Wire(room);
        return room;
    }

    static BaseRoom Room1_6(Transform rooms)
    {
        var room = Room<Room1_6>(rooms);
        // All four items share the single tree target.
        var tree = Target(room, "Tree");
        Item<TengOne>(room, "dragItemTeng", tree);
        Item<TengTwo>(room, "dragItemTengTwo", tree);
        Item<Banna>(room, "dragItemBanna", tree);
        Item<Snake>(room, "dragItemSnake", tree);
        room.birdRoot = ((Button)Blank(room.transform, "birdRoot", typeof(Button))).transform;
        Wire(room);
        return room;
    }

    static BaseRoom Room1_7(Transform rooms)
    {
        var room = Room<Room1_7>(rooms);
        var guest = Target(room, "Guest");
        Item<RedPakcage_DJDL>(room, "dragItemPakcage_DJDL", guest).Child = guest;
        Item<RedPakcage_WSRY>(room, "dragItemPakcage_WSRY", guest).Child = guest;
        Item<RedPakcage_GXFC>(room, "dragItemPakcage_GXFC", guest).Child = guest;
        room.sofa = ((Button)Blank(room.transform, "sofa", typeof(Button))).transform;
        Wire(room);
        // The six entries of other exist only once Wire has run. They start hidden.
        foreach (var person in room.other) person.SetActive(false);
        return room;
    }

    static BaseRoom Room1_8(Transform rooms)
    {
        var room = Room<Room1_8>(rooms);
        var didi = Target(room, "Didi");
        var kid = Target(room, "Kid");
        Item<Knife>(room, "dragItemKnife", didi);
        Item<Fork>(room, "dragItemFork", didi);
        Item<GameboyStick>(room, "dragItemGameboyStick", didi);
        // The cake is the one item with two targets, and each target is also stored in its own
        // field.
        var cake = Item<Cake>(room, "dragItemake", didi, kid);
        cake.cakeTarget = didi;
        cake.childTarget = kid;
        Wire(room);
        room.Secondkuang.SetActive(false);
        return room;
    }

    static BaseRoom Room1_9(Transform rooms)
    {
        var room = Room<Room1_9>(rooms);
        var yard = Target(room, "Yard");
        Item<Pipe>(room, "dragItemPipe", yard);
        Item<Stone>(room, "dragItemStone", yard);
        Item<Smoke>(room, "dragItemSmoke", yard);
        Item<Go>(room, "dragItemGo", yard);
        // bees is set before Wire, so Wire keeps these three Bee objects. Each Bee wires its own
        // fields.
        room.bees = new Bee[3];
        for (int i = 0; i < room.bees.Length; i++) room.bees[i] = BeeObject(room, "bees[" + i + "]");
        room.grandPa = BeeObject(room, "grandPa");
        Wire(room);
        // Both transforms are blanks from Wire, so this must follow it. The target is placed 40
        // units to the right of the start.
        room.grandPaTarget.position = room.grandPaStart.position + new Vector3(40, 0, 0);
        return room;
    }

    static Bee BeeObject(BaseRoom room, string name)
    {
        var bee = ((GameObject)Blank(room.transform, name, typeof(GameObject))).AddComponent<Bee>();
        Wire(bee);
        return bee;
    }

    static BaseRoom Room1_10(Transform rooms)
    {
        var room = Room<Room1_10>(rooms);
        var seat = Target(room, "Seat");
        Item<Football>(room, "dragItemFootball", seat);
        // Of the four OtherMan items, only the YJS one sets UnuseLess.
        Item<OtherMan>(room, "dragItembtnYJS", seat).UnuseLess = true;
        Item<OtherMan>(room, "dragItembtnP1", seat);
        Item<OtherMan>(room, "dragItembtnP2", seat);
        Item<OtherMan>(room, "dragItembtnP3", seat);
        Wire(room);
        return room;
    }

    /// <summary>The eleven panel prefabs UIManager loads from UIPrefab/: inactive, named after the class.</summary>
    static void RegisterPanels()
    {
        Panel<TitlePanel>();
        var signIn = Panel<SignInPanel>();
        // These sign-in parts are made by name rather than through fields, so Wire would not
        // create them.
        Child(signIn.transform, "CG").AddComponent<CanvasGroup>();
        Child(signIn.transform, "BG");
        Child(Child(signIn.transform, "OpenRoot").transform, "Open").AddComponent<Button>();
        Child(signIn.transform, "BtnAD").AddComponent<Button>();
        for (int day = 1; day <= 7; day++)
        {
            var root = Child(signIn.transform, day.ToString()).transform;
            // Each day child 1 to 7 gets blank Images named HasGet, Get and CoinFactory.
            foreach (var part in new[] { "HasGet", "Get", "CoinFactory" }) Blank(root, part, typeof(Image));
        }
        Panel<ReedomPanel>();
        Panel<SettingPanel>();
        Panel<HelpPanel>();
        var selectLevel = Panel<SelectLevelPanel>();
        selectLevel.pageCount = 2;
        // Ten level buttons, Level0 to Level9, each carry a RoomSelctor whose RoomID equals its
        // number.
        for (int id = 0; id < 10; id++)
        {
            var selector = ((Button)Blank(selectLevel.transform, "Level" + id, typeof(Button))).gameObject.AddComponent<RoomSelctor>();
            selector.RoomID = id;
            Wire(selector);
        }
        Panel<SuccessPanel>();
        Panel<FailPanel>();
        Panel<SystemTipPanel>();
        Panel<UnlockLevelPanel>();
        Panel<LevelTipPanel>();
    }

    static T Panel<T>() where T : PanelLogic
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<Canvas>();
        var panel = go.AddComponent<T>();
        // A coin display is built only when the panel type has a public field named coinUnit.
        var coinField = typeof(T).GetField("coinUnit");
        if (coinField != null)
        {
            var coinUnit = Child(go.transform, "coinUnit").AddComponent<CoinUnit>();
            coinUnit.coinText = coinUnit.gameObject.AddComponent<NumText>();
            Wire(coinUnit);
            // coinText is set before Wire and so is kept. coinImage is a blank from Wire, hidden
            // until coins fly in.
            coinUnit.coinImage.gameObject.SetActive(false);
            coinField.SetValue(panel, coinUnit);
        }
        Wire(panel);
        // The inactive panel object is registered as the asset "UIPrefab/<class name>".
        EngineHost.RegisterAsset("UIPrefab/" + typeof(T).Name, go);
        return panel;
    }
}
