// The start: plays Unity's part for the game's scripts. It loads a scene (its root scripts, from the table below),
// then reads typed commands, one a line, until `quit` or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One entry of the scene table: the root script names, split on single spaces, and the fact
/// strings, which are passed on to Engine.AddRootScripts unread.
/// </summary>
public sealed class Scene
{
    public readonly string[] scripts, facts;
    public Scene(string scripts, params string[] facts)
    {
        this.scripts = scripts.Split(' ');
        // A scene whose script list names Menus gets MenusFacts ahead of its own facts;
        // ExplorationScene lists no Menus script, so the table adds MenusFacts to it directly.
        this.facts = this.scripts.Contains("Menus") ? Program.MenusFacts.Concat(facts).ToArray() : facts;
    }
}

public static class Program
{
    // What Menus (menus, bottom bar, team, the character window) relies on, in each scene that holds it.
    public static readonly string[] MenusFacts = {
        "TeamLoader.charMenuInfoList 5", "BottomBar.charMenuInfoList 5", "BottomBar.buttonSelectorList 4",
        "TeamLoader.characterInformationWindow inactive", "Menus.myTeamModal inactive", "MyTeamModal.draggedItem empty", "root Canvas", "root DisplayGeneral",
        "EquipmentMain.charSelectorList 5", "EquipmentMain.filterButtonList 3 Text", "EquipmentMain.tabList 3",
        "EquipmentMain.spellList 3 parent=tabList1", "EquipmentMain.skillList 3 parent=tabList1", "EquipmentMain.talentPanel parent=tabList2", "EquipmentMain.itemOnPlaceList 8 ItemObjectOnChar",
        "EquipmentMain.itemOnPlaceList#0 name=Stuff-WEAPON ItemObjectOnChar.place=WEAPON", "EquipmentMain.itemOnPlaceList#1 name=Stuff-LEFT_HAND ItemObjectOnChar.place=LEFT_HAND", "EquipmentMain.itemOnPlaceList#2 name=Stuff-HELMET ItemObjectOnChar.place=HELMET", "EquipmentMain.itemOnPlaceList#3 name=Stuff-ARMOR ItemObjectOnChar.place=ARMOR",
        "EquipmentMain.itemOnPlaceList#4 name=Stuff-BELT ItemObjectOnChar.place=BELT", "EquipmentMain.itemOnPlaceList#5 name=Stuff-BOOTS ItemObjectOnChar.place=BOOTS", "EquipmentMain.itemOnPlaceList#6 name=Stuff-RING ItemObjectOnChar.place=RING", "EquipmentMain.itemOnPlaceList#7 name=Stuff-AMULET ItemObjectOnChar.place=AMULET",
            "SpellBehaviour.launcherFighter empty", "EquipmentMain.talentLevelDetail inactive",
            "EquipmentMain.inventoryContainer at=tabList0", "InventoryContainer.mobileGlobalItemDetail inactive",
            "ItemDetail.itemName parent=content", "ItemDetail.levelRequired parent=content", "ItemDetail.quantityText parent=content", "ItemDetail.priceText parent=content", "ItemDetail.categoryText parent=content", "ItemDetail.infoText parent=content",
            "\"EquipmentMain/stat-str\" StatContainer StatContainer.caract=str", "\"EquipmentMain/stat-armor\" StatContainer StatContainer.caract=armor", "\"EquipmentMain/stat-mag\" StatContainer StatContainer.caract=mag",
            "\"EquipmentMain/stat-mr\" StatContainer StatContainer.caract=mr", "\"EquipmentMain/stat-speed\" StatContainer StatContainer.caract=speed", "\"EquipmentMain/stat-crit\" StatContainer StatContainer.caract=crit",
            "\"EquipmentMain/stat-parade\" StatContainer StatContainer.caract=parade" };

    // Each scene that the code loads: the scripts its root objects hold (the first on an object named after the scene,
    // each other on an object of its own; singletons that survive scene loads keep their own object), then the scene's
    // facts (README "Scene and prefab facts").
    public static readonly Dictionary<string, Scene> Scenes = new Dictionary<string, Scene>
    {
        { "SplashScene", new Scene("SplashMain Strings SoundHelper MusicHelper") },
        { "MenuScene", new Scene("MenuMain Menus", "MenuMain.buyTheGameWindow inactive") },
        { "CampaignScene", new Scene("CampaignMain Menus",
            "FlagManager.flagPrefab asset", "FlagManager.questPrefabList 70 FlagObject", "FlagManager.pathPrefabList 69 PathBetweenFlag", "QuestDetailWindow.bonusChallengeList 3", "QuestDetailWindow.manorFloorLevelList 5", "DialogModal.dialogModalGameObject self") },
        // its menus are a prefab's copy (menuPrefabs), with the facts that Menus relies on
        { "ExplorationScene", new Scene("ExplorationMain", MenusFacts.Concat(new[] {
            "BonusChallengeList.bonusChallengeListContainer 3 BonusChallengeDisplay", "BonusChallengeList.gemList 3", "SkillsBar.skillOutFightObjectList 6",
            "MonsterModal.monsterDetailPanel 6", "MonsterImmunityForGamepad.effectInformationList 1", "TrapResultModal.trapResultOnCharList 5", "TrapResultModal.projectileGameObjectList 5", "TrapResultOnChar.caractViewerList 2",
            "SecondaryEventModal.charInFightList 5", "CharInFight.spellList 3", "TreasureWindow.successTargetList 3", "TreasureWindow.goldText Text.text=0", "PasswordModal.openButton Button.onClick=PasswordModal.open", "root \"Main Camera\" RectTransform", "DialogModal.dialogModalGameObject self",
            "ExplorationMain.skillOutFightModal inactive", "ExplorationMain.secondaryEventModal inactive", "ExplorationMain.confirmDialog inactive", "ExplorationMain.confirmOpenTreasureDialog inactive", "ExplorationMain.treasureWindow inactive", "ExplorationMain.passwordModal inactive", "ExplorationMain.gameOverWindow empty",
            "ExplorationMain.infoContainer inactive", "ExplorationMain.signModal inactive", "ExplorationMain.introductionTextDisplayer inactive",
            "ExplorationMain.menuPrefabs asset Menus", "ExplorationMain.characterToken CharToken", "ExplorationMain.monsterModal MonsterModal",
            "ExplorationMain.trapModal TrapModal", "ExplorationMain.trapResultModal TrapResultModal", "ExplorationMain.dialogModal DialogModal", "ExplorationMain.skillsBar SkillsBar" }).ToArray()) },
        { "FightScene", new Scene("FightMain FightSoundHelper TurnContainer HistoryPanel",
            "# the animator shows a hero's first fight frame (CharInFight swaps in his class and skin)",
            "FightMain.characterObjectList 5 CharInFight Animator.runtimeAnimatorController=animations/char_animator", "CharInFight.charSprite Image.sprite=sprites/fight/characters/char_0/char_0_fight_0", "FightMain.monsterObjectList 6 MonsterInFight",
            "# each monster slot stands at its index (ReinforcementManager puts a monster at IndexOf, SpellAnimation finds a target at ElementAt(position))",
            "FightMain.monsterObjectList#1 MonsterInFight.position=1", "FightMain.monsterObjectList#2 MonsterInFight.position=2", "FightMain.monsterObjectList#3 MonsterInFight.position=3", "FightMain.monsterObjectList#4 MonsterInFight.position=4", "FightMain.monsterObjectList#5 MonsterInFight.position=5",
            "FightMain.projectileList 6 GenericProjectile",
            "CharInFight.spellList 3 inactive SpellBehaviour SpellDetailContainer", "SpellBehaviour.launcherFighter empty", "CaractViewer.hover empty",
            "SupportSpellContainer.spellSupportList 3 SpellBehaviour", "SupportSpellContainer.spellSupportList#0 SpellBehaviour.spellId=10", "SupportSpellContainer.spellSupportList#1 SpellBehaviour.spellId=41",
            "# the code names two support spells (POTIONS, 41); the arrow keys walk three support slots (CharInFight.isSpellLocked): the third is a hidden, locked slot",
            "SupportSpellContainer.spellSupportList#2 inactive SpellBehaviour.isLocked=true", "InfoFighter.barreList 3", "InfoFighter.textList 3",
            "WinWindow.prefabCharEndFightList 5 EndFightCharBehaviour", "# the heroic key shown by the win window reads its name (invented: its art is an image)", "WinWindow.heroicKey I18NText.key=KEY", "\"EndFightCharBehaviour/Char face\" Image", "TurnContainer.turnDetailList 11 TurnDetail") },
        { "CraftScene", new Scene("CraftMain Menus", "CraftMain.imageOfCrafterList 7", "CraftItemsContainer.craftItemObjectList 2", "RecipesContainer.scrollbar self",
            "SelectedRecipeContainer.loadedRecipeObject inactive", "CraftMain.craftSuccessModal inactive") },
        { "ShopScene", new Scene("ShopMain Menus", "ShopMain.itemsInShop 8 parent=itemToSellContainer", "ShopMain.gamblingButtonList 3 parent=gamblingContainer",
            "ShopMain.gamblingButtonBlueprintList 3 parent=gamblingContainer", "ShopMain.selectableGridList 3",
            "ShopMain.sellMultipleItemModal inactive SellMultipleItemModal", "ShopMain.sellConfirmation inactive", "ShopMain.gamblingResultModal inactive",
            "ItemObject.itemDetailContainer inactive", "ItemObject.itemDetail parent=itemDetailContainer") },
        { "ArenaScene", new Scene("ArenaMain Menus") },
        { "LadderListScene", new Scene("LadderScene Menus") },
        { "ProfileScene", new Scene("ProfileMain", "\"ProfileMain/icon1\" IconPicker IconPicker.imageName=icon1", "\"ProfileMain/icon2\" IconPicker IconPicker.imageName=icon2") },
        { "FriendsScene", new Scene("FriendsMain Menus", "FriendsMain.popularDungeonContainer inactive", "FriendsMain.popularDungeonList parent=popularDungeonContainer") },
        { "DungeonCreationScene", new Scene("DungeonCreationMain",
            "root Map ExplorationMap", "root \"Main Camera\" RectTransform", "ExplorationMap.prefabStock root", "ExplorationMap.cam root", "ExplorationMap.recordSettingsPanel root", "DungeonCreationMain.cellEdition inactive CellEdition",
            "DungeonCreationMain.validityDungeonWindow inactive ValidityDungeonWindow", "ValidityDungeonWindow.successTargetList 4", "DungeonCreationMain.shareWindow inactive", "DungeonShareWindow.infoContainer root", "DungeonShareWindow.previewToggleGroup ToggleGroup",
            "# the scene's theme before Start chooses the dungeon's (invented: any but the first, so that choosing it loads the map)",
            "DungeonCreationMain.themeDropdown Dropdown.selected=4", "DungeonCreationMain.artworkListContainer 10",
            "DungeonCreationMain/toolBar/select ToolButton ToolButton.creationToolType=SELECT", "DungeonCreationMain/toolBar/draw ToolButton ToolButton.creationToolType=DRAW",
            "DungeonCreationMain/toolBar/move ToolButton ToolButton.creationToolType=MOVE", "DungeonCreationMain/toolBar/delete ToolButton ToolButton.creationToolType=DELETE",
            "DungeonCreationMain/toolBar/highlight ToolButton ToolButton.creationToolType=HIGHLIGHT",
            "CellEdition.filterButtonList 7 Image LockableButton", "CellEdition.selectedCell empty", "GenericEditionPanel.linkedCellEdition empty", "DungeonCreationMain.selectedCell empty", "CellEdition.panelList 7 inactive", "CellEdition.panelList#0 MonsterEditionPanel",
            "CellEdition.panelList#1 TrapEditionPanel", "CellEdition.panelList#2 MechanismEditionPanel", "CellEdition.panelList#3 RoomEditionPanel", "CellEdition.panelList#4 dialogEditionPanel",
            "CellEdition.panelList#5 EventsEditionPanel", "CellEdition.panelList#6 TriggerHandlerEditionPanel",
            "root Canvas", "DungeonCreationMain.monsterEditionPanel at=cellEdition/panelList0", "DungeonCreationMain.trapEditionPanel at=cellEdition/panelList1", "\"TrapEditionPanel/trapContainer\" TrapContainer",
            "MechanismEditionPanel.doorRow MechanismRow.numberOfKeyRequired=1", "MechanismEditionPanel.doorRow2keys MechanismRow.numberOfKeyRequired=2", "MechanismEditionPanel.doorRow3keys MechanismRow.numberOfKeyRequired=3",
            "DungeonCreationMain.confirmDialog inactive", "\"ConfirmDialog/cancelButton/text\" Text I18NText I18NText.key=CANCEL", "\"ConfirmDialog/confirmButton/text\" Text I18NText I18NText.key=CONFIRM") },
        { "BuilderScene", new Scene("BuilderMain Menus", "BuilderMain.myDungeonList 3 MyDungeonPrefab") },
        { "ManorScene", new Scene("ManorMain Menus", "ManorMain.manorFloorLevelList 5", "ManorMain.loaderWindow inactive") },
        { "InfiniteDungeonScene", new Scene("InfiniteDungeonMain Menus", "InfiniteDungeonMain.infiniteDungeonFloorLevelList 1", "InfiniteDungeonMain.loaderWindow inactive") },
        { "RouletteScene", new Scene("RouletteMain Menus", "# betPriceList: invented prices (the scene's values are in no source)", "RouletteMain.betPriceList = 50,300,1500", "RouletteMain.rouletteButtonList 3 RouletteButton.isLocked=true",
            "RouletteMain.rouletteResultModal inactive", "RouletteMain.nothingResultModal inactive", "RouletteResultModal.goldText parent=goldContainer") },
        { "SkinScene", new Scene("SkinMain Menus", "SkinMain.characterFaceList 10", "SkinMain.characterBackgroundList 10") },
        { "SettingsScene", new Scene("SettingsMain",
            "SettingsMain.panelList 5 inactive", "MenuWithSelectableElements.gameObjectWithList empty", "MenuWithSelectableElements.gameObjectToIgnoreInRaycastDetector empty", "SettingsMain.panelList#4 CloudSettingsPanel",
            "SettingsMain/panelList0/language LanguageSubPanel", "SettingsMain/panelList1/fullScreen FullScreenPanel", "FullScreenPanel.fullscreenToggle Toggle.onValueChanged=FullScreenPanel.ChangeFullScreenMode", "SettingsMain/resolutionContainer/resolution ResolutionPanel", "SettingsMain.shortcutListContainer parent=panelList3",
            "SettingsMain/panelList2/sound SoundPanel", "SettingsMain/panelList2/music MusicPanel",
            "SettingsMain.infoContainer inactive", "SettingsMain.PGWContainer inactive", "SettingsMain.codeContainer inactive", "SettingsMain.loader inactive", "SettingsMain.enterCodeButton Button.onClick=SettingsMain.showCodePopup",
            "SettingsMain.cloudButton Button.onClick=SettingsMain.changePanelTo(4)",
            "# invented: the title's key", "SettingsMain.title I18NText.key=SETTINGS") },
        { "CreditsScene", new Scene("CreditsScene") },
        { "QuestEditor", new Scene("QuestEditorMain Strings MusicHelper") },
        { "trailerRecord", new Scene("TrailerRecorder Strings") },
        { "BehaviourEditor", new Scene("BehaviourEditorMain Strings", "BehaviourEditorMain.newBehaviourWindow inactive") },
        { "TestsScene", new Scene("TestsMain Strings TranslationDescriptionGenerator AchievementTests CloudTest LeaderboardTesting workshopTest") },
        { "TestGamePad", new Scene("TestGamePadMain") },
    };

    /// <summary>
    /// Loaded by name once, when Program's statics are set up; BuildScene's script names and Find's
    /// type names are looked up here first.
    /// </summary>
    static readonly Assembly Game = Assembly.Load("Game");

    /// <summary>
    /// Builds the scene named by the first argument, or SplashScene when there is none. It then
    /// runs each input line as a command until quit or the end of input, and it always returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        // The loader is set before the first LoadScene, so the engine can build that scene through
        // BuildScene.
        Engine.SceneLoader = BuildScene;
        Engine.LoadScene(args.Length > 0 ? args[0] : "SplashScene");
        // Settling before the first command lets the starting scene, and any scene it loads in its
        // first frames, get in place.
        Settle();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so command scripts can carry
            // comments.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            // A failing command only prints an error, and the loop goes on. Reflection calls wrap
            // the game's exception in TargetInvocationException, so the inner message is the one
            // printed.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        Engine.Quit();
        return 0;
    }

    // One frame, and more while frames end by loading a scene, so that the new scene has started.
    static void Settle()
    {
        // Frame is called before the bound is checked, so at most 21 frames run: if Frame keeps
        // returning true, i reaches 20 on the 21st call and the loop stops.
        for (int i = 0; Engine.Frame() && i < 20; i++) { }
    }

    /// <summary>
    /// Builds a named scene for the engine. An unknown name prints a message and returns -1. A
    /// known name gets one root entry per script found in the Game assembly, plus its facts.
    /// SplashScene, for example, gives roots named SplashScene (holding SplashMain), Strings,
    /// SoundHelper and MusicHelper.
    /// </summary>
    static int BuildScene(string name)
    {
        Scene scene;
        if (!Scenes.TryGetValue(name, out scene)) { Console.WriteLine("scene " + name + ": unknown scene"); return -1; }
        string[] scripts = scene.scripts;
        Console.WriteLine("scene " + name);
        var roots = new List<KeyValuePair<string, Type>>();
        foreach (string script in scripts)
        {
            Type type = Game.GetType(script);
            // A missing script type is reported and skipped, so the scene still loads with the
            // other scripts.
            if (type == null) Console.WriteLine("scene " + name + ": " + script + " is not in the build yet");
            else roots.Add(new KeyValuePair<string, Type>(script == scripts[0] ? name : script, type));
        }
        Engine.AddRootScripts(roots, scene.facts);
        // The name's position among Scenes.Keys as they are enumerated; the name was found above,
        // so the result is never -1 here.
        return Scenes.Keys.ToList().IndexOf(name);
    }

    static void Command(string line)
    {
        // Splitting at the first space only leaves the rest intact, spaces and all, for the
        // command to parse.
        string[] words = line.Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "scene":
                // The following Settle lets the loaded scene start before the next command reads
                // it.
                SceneManager.LoadScene(rest.Trim());
                Settle();
                break;
            case "click":
                Click(rest);
                Settle();
                break;
            case "type":
                TypeInto(rest);
                Settle();
                break;
            case "key":
                // Keys are joined with +, each parsed as a KeyCode ignoring case and pressed in
                // order: "key leftshift+a" presses LeftShift, then A. An unknown name makes
                // Enum.Parse throw, and Main reports it.
                foreach (string key in rest.Trim().Split('+')) Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
                Settle();
                break;
            case "wait":
                // Seconds are read with a dot decimal whatever the machine's culture: "wait 0.25"
                // sleeps 250 ms. No frames run meanwhile.
                System.Threading.Thread.Sleep((int)(float.Parse(rest.Trim(), CultureInfo.InvariantCulture) * 1000));
                break;
            case "frames":
                // Runs the counted frames one at a time and settles after any frame that returns
                // true, so those settling frames come on top of the count. Zero or a negative
                // count runs none.
                for (int i = int.Parse(rest.Trim()); i > 0; i--) if (Engine.Frame()) Settle();
                break;
            case "texts":
                // FindObjectsOfType returns active objects only, so hidden texts are left out, and
                // empty texts are skipped as well; each printed line is the object's path and its
                // text.
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (!string.IsNullOrEmpty(text.text)) Console.WriteLine(PathOf(text.transform) + ": " + text.text);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Recurses up to the root: a Text named label under Canvas/Panel prints as Canvas/Panel/label.
    /// </summary>
    static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

    // The scene's object of the type named before the dot (Type#N: the N-th active one, scene order), and the member
    // named after it.
    static Component Find(string typeAndMember, out string member)
    {
        // The split is at the last dot, so "MenuMain#1.open" gives type MenuMain, index 1 and
        // member open. Text with no dot makes Substring throw.
        int dot = typeAndMember.LastIndexOf('.');
        string[] typeName = typeAndMember.Substring(0, dot).Split('#');
        member = typeAndMember.Substring(dot + 1);
        // Game types come first; after them, types of the UI assembly are matched by simple name,
        // such as Button or InputField.
        Type type = Game.GetType(typeName[0]) ?? typeof(Text).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName[0]);
        if (type == null) throw new Exception(typeName[0] + " is not in the build");
        UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
        // A non-number after # makes int.Parse throw. Without #, the first active object found is
        // used.
        int n = typeName.Length > 1 ? int.Parse(typeName[1]) : 0;
        if (found.Length <= n) throw new Exception("no active " + string.Join("#", typeName) + " in the scene");
        return (Component)found[n];
    }

    /// <summary>
    /// Clicks a member named as Type.member, followed by space-separated arguments. A Button field
    /// is pressed through its listeners; any other member is invoked as a method by reflection.
    /// </summary>
    static void Click(string rest)
    {
        string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string name;
        Component target = Find(parts[0], out name);
        string[] args = parts.Skip(1).ToArray();
        // A button held in that field (a row's own buttons): its listeners, when it is shown and interactable. A method of
        // an object that holds a Button is a press on that Button: refused the same way.
        FieldInfo button = target.GetType().GetField(name);
        // Only a field of exactly Button type counts. GetField with no flags sees public fields
        // only, so a private Button field falls through to the method search.
        bool field = button != null && button.FieldType == typeof(Button);
        // GetComponentInParent checks the target's own object first, then its parents.
        Button pressed = field ? (Button)button.GetValue(target) : target.GetComponentInParent<Button>();
        // A button found on a parent does not guard the call. One on the target's own object does,
        // and a call that passes its checks still goes on to the method search below.
        if (pressed != null && (field || pressed.gameObject == target.gameObject))
        {
            if (!pressed.gameObject.activeInHierarchy) throw new Exception(parts[0] + " is not shown");
            if (!pressed.interactable) throw new Exception(parts[0] + " is not interactable");
            if (field) { pressed.onClick.Invoke(); return; }
        }
        // A button's public method, or a mouse message (OnMouseDown, OnMouseUp...) of a clicked object; a pointer
        // event's data is a plain one.
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !typeof(BaseEventData).IsAssignableFrom(p.ParameterType)) == args.Length
                && (m.IsPublic || name.StartsWith("OnMouse")));
        if (method == null) throw new Exception(parts[0] + " takes no " + args.Length + " argument(s)");
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[ps.Length];
        // Event-data parameters get a new instance and use no argument; every other parameter
        // takes the next argument in order. A method (PointerEventData d, int n) called with the
        // single argument 3 gets a fresh event object and 3.
        for (int i = 0, a = 0; i < ps.Length; i++)
            values[i] = typeof(BaseEventData).IsAssignableFrom(ps[i].ParameterType) ? Activator.CreateInstance(ps[i].ParameterType) : Convert(args[a++], ps[i].ParameterType);
        // OnMouse messages point the engine at the target before the call, and OnMouseDown also
        // presses the left mouse button first.
        if (name.StartsWith("OnMouse")) Engine.PointAt(target);
        if (name == "OnMouseDown") Engine.PressKey(KeyCode.Mouse0);
        method.Invoke(target, values);
    }

    /// <summary>
    /// Strings pass through unchanged, and enums parse by name ignoring case. Everything else goes
    /// through ChangeType with the invariant culture, so "1.5" becomes 1.5 for a float on any
    /// machine, and text that doesn't fit the type throws.
    /// </summary>
    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value, true);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void TypeInto(string rest)
    {
        // Splitting once keeps the typed text whole: "type X.field hello world" sets "hello
        // world", and with no text the field is cleared.
        string[] parts = rest.Split(new[] { ' ' }, 2);
        string name;
        Component target = Find(parts[0], out name);
        // Unlike Click, private fields are found too. A field holding something other than an
        // InputField makes the cast throw.
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (field == null) throw new Exception(parts[0] + " is no field");
        ((InputField)field.GetValue(target)).text = parts.Length > 1 ? parts[1] : "";
    }
}
