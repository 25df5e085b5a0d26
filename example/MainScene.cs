// Scene 1, Main: the menus.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The order of these six names is the order of GunStore.GunSprites, and the series panels
        /// pick their guns by the same strings.
        /// </summary>
        public static readonly string[] Guns = { "M 107", "MK 11", "AK 47", "M 16", "HK MP5", "M4A 1" };

        /// <summary>
        /// Both result screens are 600 by 400 and carry GameUp with the same labels, bar, Collect
        /// button and LevelUp particles; GameOver is added as well only when gameOver is true,
        /// which Menus passes for the "GameOver" prefab.
        /// </summary>
        static GameObject ResultPrefab(string name, bool gameOver)
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = UI(name, null, 600, 400);
                GameUp result = go.AddComponent<GameUp>();
                if (gameOver) go.AddComponent<GameOver>();
                result.LevelRewardCash = Label("RewardCash", go.transform);
                result.LevelRewardGold = Label("RewardGold", go.transform);
                result.BonusRewardCash = Label("Bonus", go.transform);
                result.ScoreTxt = Label("Score", go.transform);
                result.XPReward = Label("XPLevel", go.transform);
                result.XPNeededTxt = Label("XP", go.transform);
                result.xpBar = Picture("XPBar", go.transform);
                result.CollectButtton = Press("Collect", go.transform).gameObject;
                result.LvLParticles = Add<ParticleSystem>("LevelUp", go.transform);
                return go;
            });
        }

        /// <summary>
        /// Builds the row layout shared by task and achievement rows: an AudioSource, the row
        /// component T, and six children named Title, Reward, RewardIcon, Status, Bar and Button.
        /// These names are the contract with TaskRowPrefab and AchievementRowPrefab, which find the
        /// children again with transform.Find.
        /// </summary>
        static GameObject RowPrefab<T>(string name) where T : MonoBehaviour
        {
            return EngineHost.Prefab(() =>
            {
                GameObject go = UI(name, null, 400, 100);
                go.AddComponent<AudioSource>();
                go.AddComponent<T>();
                Label("Title", go.transform);
                Label("Reward", go.transform);
                Picture("RewardIcon", go.transform);
                Label("Status", go.transform);
                Picture("Bar", go.transform);
                Press("Button", go.transform, true);
                return go;
            });
        }

        static GameObject TaskRowPrefab()
        {
            GameObject go = RowPrefab<DailyTaskComponent>("TaskRow");
            DailyTaskComponent row = go.GetComponent<DailyTaskComponent>();
            // transform.Find returns null when a child name no longer matches RowPrefab, and
            // GetComponent on that null throws NullReferenceException, so a rename must be made on
            // both sides.
            row.TaskTitle = go.transform.Find("Title").GetComponent<Text>();
            row.rewardText = go.transform.Find("Reward").GetComponent<Text>();
            row.RewardIcon = go.transform.Find("RewardIcon").GetComponent<Image>();
            row.taskStatus = go.transform.Find("Status").GetComponent<Text>();
            row.bar = go.transform.Find("Bar").GetComponent<Image>();
            row.btn = go.transform.Find("Button").GetComponent<Button>();
            row.icooGold = Art("gold");
            row.iconCash = Art("cash");
            row.clicked = Sound("click");
            row.Completed = Sound("completed");
            row.Collected = Sound("collected");
            return go;
        }

        static GameObject AchievementRowPrefab()
        {
            GameObject go = RowPrefab<GameAchievementComponents>("AchievementRow");
            GameAchievementComponents row = go.GetComponent<GameAchievementComponents>();
            // These are the same lookups as the task row, but with no sounds; the row component
            // gets only the two icons.
            row.TaskTitle = go.transform.Find("Title").GetComponent<Text>();
            row.rewardText = go.transform.Find("Reward").GetComponent<Text>();
            row.RewardIcon = go.transform.Find("RewardIcon").GetComponent<Image>();
            row.taskStatus = go.transform.Find("Status").GetComponent<Text>();
            row.bar = go.transform.Find("Bar").GetComponent<Image>();
            row.btn = go.transform.Find("Button").GetComponent<Button>();
            row.iconGold = Art("gold");
            row.iconCash = Art("cash");
            return go;
        }

        /// <summary>
        /// Builds one 400 by 300 series panel and returns its widget set. myGuns holds one Art
        /// result per gun name in the order passed, so SniperPanel's myGuns is M 107, then MK 11.
        /// </summary>
        static PlayModes.series SeriesPanel(string name, Transform parent, params string[] guns)
        {
            Transform panel = UI(name, parent, 400, 300).transform;
            return new PlayModes.series
            {
                panel_title_series = Label("Title", panel),
                panel_currentLevelText = Label("Level", panel),
                panel_currentObjText = Label("Objective", panel),
                panel_currentCashRewardText = Label("Cash", panel),
                panel_currentGoldRewardText = Label("Gold", panel),
                panel_currentGunText = Label("Gun", panel),
                weatherIcon = Picture("Weather", panel),
                panel_currentGun = Picture("GunImage", panel),
                myGuns = guns.Select(Art).ToArray(),
                equip = Art("equip"),
                equiped = Art("equiped"),
                equipBtn = Press("Equip", panel),
                currentLevel_info = Label("Info", panel),
                mainButton = Press("MainButton", panel),
            };
        }

        /// <summary>
        /// Builds the menus scene: first the popup and loading prefabs, then the canvas with
        /// GameController and the header, then ten menus, with each section below wiring its
        /// component to objects under one of them. PlayModes and UIManager share the one loading
        /// prefab.
        /// </summary>
        public static void Menus()
        {
            GameObject popup = PopupPrefab(), loading = LoadingPrefab();
            Transform canvas = UI("Canvas", null, 1280, 720).transform;
            GameController gc = canvas.gameObject.AddComponent<GameController>();
            gc.popup = popup;
            gc.GameUp = ResultPrefab("GameUp", false);
            gc.GameOver = ResultPrefab("GameOver", true);

            Transform header = UI("Header", canvas, 1280, 80).transform;
            gc.lvlTxt = Label("Level", header);
            gc.xpText = Label("XP", header);
            gc.xpBar = Picture("XPBar", header);
            gc.energyBar = Picture("Energy", header);
            gc.goldTxt = Label("Gold", header);
            gc.cashTxt = Label("Cash", header);
            gc.scoreTxt = Label("Score", header);
            gc.callback = Label("Callback", header);
            gc.backBtnTxt = Label("Text", Press("Back", header).transform);
            gc.CashEffect = Add<ParticleSystem>("CashEffect", header);
            gc.GoldEffect = Add<ParticleSystem>("GoldEffect", header);

            string[] menuNames = { "MainMenu", "SeasonSelection", "LevelSelection", "WeaponStore", "Tasks", "GunStore", "GameStore", "Settings", "DailySpin", "MoreGames" };
            // Menues keeps the order of menuNames, so index 0 is MainMenu and index 9 is
            // MoreGames.
            gc.Menues = menuNames.Select(n => Menu(n, canvas)).ToArray();
            // M returns the transform of the first menu whose object name equals the given string;
            // First throws InvalidOperationException when no menu matches.
            Transform M(string name) { return gc.Menues.First(m => m.name == name).transform; }

            // Main menu: the series screen.
            GameObject seriesObj = UI("Series", M("MainMenu"), 800, 400);
            seriesObj.AddComponent<AudioSource>();
            PlayModes modes = seriesObj.AddComponent<PlayModes>();
            modes.click = Sound("click");
            modes.LoadingObj = loading;
            modes.sunnyIcon = Art("sunny");
            modes.cloudyIcon = Art("cloudy");
            modes.PlayGameBtn = Press("Play", seriesObj.transform);
            modes.GameSeries = new[]
            {
                SeriesPanel("SniperPanel", seriesObj.transform, "M 107", "MK 11"),
                SeriesPanel("AssaultPanel", seriesObj.transform, "AK 47", "M 16"),
            };
            // Only the second panel gets a type set, Shot_Gun; the first keeps the enum's default
            // value.
            modes.GameSeries[1].Series_type = PlayModes.series.type.Shot_Gun;

            // Level selection.
            GameObject levels = M("LevelSelection").gameObject;
            levels.AddComponent<AudioSource>();
            UIManager ui = levels.AddComponent<UIManager>();
            ui.click = Sound("click");
            ui.LoadingObj = loading;
            ui.Sunny = Art("sunny");
            ui.Cloudy = Art("cloudy");
            ui.SEASON = Label("Season", levels.transform);
            ui.SERIES = Label("Series", levels.transform);
            ui.LEVEL = Label("Level", levels.transform);
            ui.OBJECTIVE = Label("Objective", levels.transform);
            ui.WEATHER_IMG = Picture("Weather", levels.transform);
            ui.LEVEL_TIME = Label("Time", levels.transform);
            ui.GOLD = Label("Gold", levels.transform);
            ui.CASH = Label("Cash", levels.transform);
            ui.XP = Label("XP", levels.transform);
            ui.GUN = Label("Gun", levels.transform);
            ui.LEVEL_STATUS = Label("Status", levels.transform);
            ui.STATUS_BAR = Picture("StatusBar", levels.transform);
            // LiveDeerObj is a GameController field, but its object sits inside the level
            // selection menu.
            gc.LiveDeerObj = UI("LiveDeer", levels.transform);

            // Weapon store: medkits and missiles.
            GameObject buttons = UI("ButtonClickActions", canvas);
            buttons.AddComponent<AudioSource>();
            ButtonClickActions actions = buttons.AddComponent<ButtonClickActions>();
            actions.ClickSound = Sound("click");
            // Medkits stays as made, while Missiles goes through Inactive. The sound and music
            // toggles sit under Settings, though ButtonClickActions is on its own canvas child.
            actions.Obj_MK = UI("Medkits", M("WeaponStore"));
            actions.Obj_M = Inactive(UI("Missiles", M("WeaponStore")));
            actions.Sounds = UI("Sounds", M("Settings")).AddComponent<Toggle>();
            actions.Musics = UI("Musics", M("Settings")).AddComponent<Toggle>();
            // This "Music" object is set to menu_music and is separate from the GamePlay scene's
            // object of the same name, which is set to gameplay_music.
            actions.MusicSource = Add<AudioSource>("Music");
            actions.MusicSource.clip = Sound("menu_music");
            GameObject dataPath = UI("DataPathTest", M("Settings"), 600, 400);
            dataPath.AddComponent<DataPathTest>().CallBack = Label("CallBack", dataPath.transform);

            // Tasks: the day's tasks and the achievements.
            GameObject daily = UI("DailyTasks", M("Tasks"), 400, 600);
            // With a CanvasGroup on each tasks panel, Host.Show leaves out the panel and every row
            // under it whenever that group's alpha is 0 or less.
            daily.AddComponent<CanvasGroup>();
            DailyTasks tasks = daily.AddComponent<DailyTasks>();
            tasks.day = Label("Day", daily.transform);
            tasks.itemPrefab = TaskRowPrefab();
            GameObject ach = UI("GameAch", M("Tasks"), 400, 600);
            ach.AddComponent<CanvasGroup>();
            ach.AddComponent<GameAchievement>().itemPrefab = AchievementRowPrefab();
            // gc.Tasks holds the daily panel at index 0 and the achievements at index 1.
            gc.Tasks = new[] { daily, ach };

            // Gun store.
            GameObject store = M("GunStore").gameObject;
            store.AddComponent<AudioSource>();
            GunStore guns = store.AddComponent<GunStore>();
            guns.clicksound = Sound("click");
            guns.CurrentGunName = Label("Name", store.transform);
            guns.CurrentGunPrice = Label("Price", store.transform);
            guns.priceIcon = Picture("PriceIcon", store.transform);
            guns.cashIcon = Art("cash");
            guns.goldIcon = Art("gold");
            guns.buyBtn = Press("Buy", store.transform);
            guns.buySprite = Art("buy");
            guns.equipSprite = Art("equip");
            guns.equippedSprite = Art("equipped");
            guns.SniperContent = UI("SniperContent", store.transform);
            guns.RifleContent = UI("RifleContent", store.transform);
            guns.rangeBar = Picture("Range", store.transform);
            guns.clipBar = Picture("Clip", store.transform);
            guns.accuracyBar = Picture("Accuracy", store.transform);
            guns.damageBar = Picture("Damage", store.transform);
            guns.GunImg = Picture("Gun", store.transform);
            guns.GunSprites = Guns.Select(Art).ToArray();
            guns.selected = Art("selected");
            guns.unselected = Art("unselected");
            guns.SniperGuns = Press("SniperGuns", store.transform);
            guns.RifleGuns = Press("RifleGuns", store.transform);

            // Game store.
            M("GameStore").gameObject.AddComponent<InappStore>().packs = new[] { UI("GoldPacks", M("GameStore")), UI("CashPacks", M("GameStore")) };

            // Daily spin.
            GameObject spin = M("DailySpin").gameObject;
            spin.AddComponent<DailySpinManager>();
            spin.AddComponent<StoreManager>();
            DailySpinUIController panel = spin.AddComponent<DailySpinUIController>();
            // The spinner and the panel point at each other: wheel.spinUI is the
            // DailySpinUIController, and panel.refBonus is the wheel.
            DailyBonusController wheel = UI("Spinner", spin.transform, 400, 400).AddComponent<DailyBonusController>();
            wheel.spinUI = panel;
            wheel.wheel = UI("Wheel", wheel.transform, 400, 400).transform;
            // The eight values add up to exactly 1: four of 0.0625, two of 0.125 and two of 0.25.
            // Each becomes the Percent of a BonusItem on a child named Segment1 to Segment8, with
            // ids 1 to 8, so each id is one above its array index.
            float[] chances = { 0.0625f, 0.25f, 0.125f, 0.125f, 0.0625f, 0.25f, 0.0625f, 0.0625f };
            wheel.items = chances.Select((chance, i) =>
            {
                BonusItem item = UI("Segment" + (i + 1), wheel.wheel).AddComponent<BonusItem>();
                item.id = i + 1;
                item.Percent = chance;
                return item;
            }).ToArray();
            panel.refBonus = wheel;
            panel.playBtn = Press("Play", spin.transform);
            panel.buyspinBtn = Press("BuySpin", spin.transform);
            panel.RemaingingSpins = Label("Spins", spin.transform);
            panel.FreeSpinPanel = UI("FreeSpin", spin.transform);
            panel.BuyPanel = UI("BuyPanel", spin.transform);
            // The timer panel and its Hours, Minutes and Seconds labels sit inside BuyPanel.
            panel.TimerPanel = UI("Timer", panel.BuyPanel.transform);
            panel.HR = Label("Hours", panel.TimerPanel.transform);
            panel.Min = Label("Minutes", panel.TimerPanel.transform);
            panel.Sec = Label("Seconds", panel.TimerPanel.transform);
            panel.rewardPanel = Inactive(UI("Reward", spin.transform, 400, 200));
            panel.rewardText = Label("Title", panel.rewardPanel.transform);
            panel.rewardText2 = Label("Prize", panel.rewardPanel.transform);
            // The chained assignment gives panel.ClaimPanel and gc.Claim the very same object.
            panel.ClaimPanel = gc.Claim = Inactive(UI("Claim", spin.transform));

            // Effects shown over the menus.
            GameObject effects = UI("UIEffects", canvas);
            // There is one effect, named energy, and it goes through Inactive.
            effects.AddComponent<UIEffects>().effects = new[] { Inactive(UI("energy", effects.transform)) };

            // These components are added last, each on its own named object, and get no wiring
            // here.
            Add<GameDataReader>("GameDataReader");
            Add<NotificationManager>("NotificationManager");
            Add<AllAds>("AllAds");
            Add<GoogleAnalyticsV4>("GoogleAnalytics");
            Add<LoadXML>("LoadXML");
            Add<PlayServiceStartup>("PlayServices");
        }
    }
}
