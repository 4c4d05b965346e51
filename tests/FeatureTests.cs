/*
 * Exercises the game's features end to end: each test clicks buttons by label in order, advances
 * engine time, and then checks saved PlayerPrefs values, which objects are active and the lines
 * the stubs print. Every test starts from a game that has already launched into the main menu, so
 * the first test's checks describe that starting state. Store outcomes change only through the
 * stubs' MarkPaid calls, so unmarked purchases leave prefs untouched. Some tests reach private
 * members and a context-menu method by reflection, so renaming those members breaks the tests.
 */
using System.Linq;
using System.Reflection;
using IAP;
using SA.Common.Pattern;
using SA.IOSNative.StoreKit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a feature of the game, through the example's scenes and clicks.</summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void Launch_sets_first_values_once_and_shows_the_main_menu()
    {
        // Prefs reads one key per gun with suffixes 0 to 4, as unlock1 and Zoom2 later show; only
        // the first gun starts unlocked.
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Prefs("unlock"));
        // Upgrade and Zoom start at three times the gun index and Ammo one higher, so gun 3 (index
        // 2) starts at 6, 6 and 7.
        Assert.Equal(new[] { 0, 3, 6, 9, 12 }, Prefs("Upgrade"));
        Assert.Equal(new[] { 0, 3, 6, 9, 12 }, Prefs("Zoom"));
        Assert.Equal(new[] { 1, 4, 7, 10, 13 }, Prefs("Ammo"));
        Assert.Equal(1, Pref("Init"));
        Assert.True(Shown("Main Panel"));
        Assert.False(Shown("Gun Selection") || Shown("Levels Menu") || Shown("Gameplay Screen") || Shown("Pause Menu")
            || Shown("Level Clear Menu") || Shown("Game Over Menu") || Shown("Loading Panel"));
        // Only the first of the three level pages is active at launch.
        Assert.Equal(new[] { true, false, false }, UI.LevelSelectionObjects.Select(page => page.activeSelf));
        Assert.Contains("ad: banner shown", Said);

        // A second launch must keep saved values: with Init already 1 the defaults are skipped, so
        // Zoom1 stays 4 rather than going back to 3.
        PlayerPrefs.SetInt("Zoom1", 4);
        Launch();
        Assert.Equal(4, Pref("Zoom1"));
    }

    [Fact]
    public void Menus_change_panels_as_the_handlers_say()
    {
        // The label Play opens Gun Selection from the main menu and the Levels Menu from gun
        // selection, and Back retraces the same steps.
        Click("Play");
        Assert.True(Shown("Gun Selection") && !Shown("Main Panel"));
        Assert.Contains("ad: interstitial shown", Said);
        Click("Play");
        Assert.True(Shown("Levels Menu") && !Shown("Gun Selection"));
        Click("Back");
        Assert.True(Shown("Gun Selection") && !Shown("Levels Menu"));
        Click("Back");
        Assert.True(Shown("Main Panel") && !Shown("Gun Selection"));
    }

    [Fact]
    public void Gun_selection_wraps_and_shows_the_gun_and_its_state()
    {
        // Previous from the first gun wraps to index 4 and Next from there wraps back to 0; the
        // fifth gun is locked, so only Unlock shows, with its price text written without a space.
        Click("Play", "Previous");
        Assert.Equal(4, Pref("_vehicleSelected"));
        Assert.True(Shown("Gun Model 5") && !Shown("Gun Model 1"));
        Assert.True(Shown("Unlock") && !Shown("Upgrade") && !Shown("Play"));
        Assert.Equal("Price2000", UI.price.text);
        Click("Next");
        Assert.Equal(0, Pref("_vehicleSelected"));
        Assert.True(Shown("Upgrade") && Shown("Play") && !Shown("Unlock"));
        Click("Gun 3");
        Assert.Equal(2, Pref("_vehicleSelected"));
        Assert.True(Shown("Gun Model 3") && !Shown("Gun Model 5"));
        Assert.Equal(7f / 14, UI.curZoom.fillAmount, 3);

        Click("Back");
        // A VehicleSelection created after launch must not undo the choice: after 0.3 s of engine
        // time, gun 3 is still the model shown.
        new GameObject("Late Selection").AddComponent<VehicleSelection>();
        Click("Play");
        EngineHost.Run(0.3f);
        Assert.True(Shown("Gun Model 3") && !Shown("Gun Model 1"));
    }

    [Fact]
    public void Unlock_by_cash_takes_the_price_and_close_removes_the_popup()
    {
        PlayerPrefs.SetInt("Coins", 600);
        // Gun 2 costs 500 coins: 600 − 500 leaves 100, sets unlock1 and swaps Unlock for Upgrade.
        Click("Play", "Next", "Unlock", "By Cash");
        Assert.Equal(1, Pref("unlock1"));
        Assert.Equal(100, Pref("Coins"));
        Assert.True(Shown("Upgrade"));
        Click("Close");
        Assert.False(Shown("Buy Gun"));
    }

    [Fact]
    public void Upgrade_costs_coins_and_hides_only_for_the_gun_two_upgrades_on()
    {
        PlayerPrefs.SetInt("Coins", 250);
        // Each upgrade costs 100 coins and raises Zoom and Ammo by one: 250 → 150 → 50 and Zoom0 0
        // → 1 → 2, after which Upgrade hides because the gun is two above its start.
        Click("Play", "Upgrade");
        Assert.Equal((1, 2, 150), (Pref("Zoom0"), Pref("Ammo0"), Pref("Coins")));
        Assert.True(Shown("Upgrade"));
        Click("Upgrade");
        Assert.Equal((2, 50), (Pref("Zoom0"), Pref("Coins")));
        Assert.False(Shown("Upgrade"));

        PlayerPrefs.SetInt("unlock1", 1);
        // With 50 coins the upgrade on gun 2 does nothing, so Zoom1 keeps its starting 3, and the
        // Earn Cash popup opens instead.
        Click("Next", "Upgrade");
        Assert.Equal((3, 50), (Pref("Zoom1"), Pref("Coins")));
        Assert.True(Shown("Earn Cash"));
        PlayerPrefs.SetInt("unlock2", 1);
        // Zoom2 of 8 is two above gun 3's starting 6, so on reaching that unlocked gun Upgrade
        // hides while Play stays.
        PlayerPrefs.SetInt("Zoom2", 8);
        Click("Close", "Next");
        Assert.True(!Shown("Upgrade") && Shown("Play"));
    }

    [Fact]
    public void Earn_cash_gives_100_after_the_rewarded_video()
    {
        // In the stub the rewarded video plays to its end, so the 100 coins arrive within the
        // click.
        Click("Earn Cash");
        Assert.Equal(100, Pref("Coins"));
        // 100 coins is below gun 2's price, so By Cash leaves unlock1 at 0; Watch Video from there
        // adds another 100.
        Click("Play", "Next", "Unlock", "By Cash");
        Assert.Equal(0, Pref("unlock1"));
        Click("Watch Video");
        Assert.Equal(200, Pref("Coins"));
        Assert.Contains("ad: rewarded video played to its end", Said);
    }

    [Fact]
    public void Purchases_answer_unpaid_unless_the_test_marks_them_paid()
    {
        // The store is ready right after launch, and a product's title here equals its id.
        Assert.True(IAPManager.SharedInstance.IsInAppInitialized());
        Assert.Equal("gun2", IAPManager.SharedInstance.GetProductDetails("gun2").title);
        // The stub fails the purchase and this restore finds nothing marked paid, so noads stays
        // 0.
        Click("Like Us", "Restore");
        Assert.Equal(0, Pref("noads"));
        Assert.Contains("store: purchase noads unpaid", Said);

        // With gun2 marked paid, buying gun 3 by dollars unlocks index 2 and applies both
        // upgrades: Zoom2 6 + 2 = 8 and Ammo2 7 + 2 = 9, and the popup closes.
        AndroidInAppPurchaseManager.Client.MarkPaid("gun2");
        Click("Play", "Gun 3", "Unlock", "By Dollars");
        Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Prefs("unlock"));
        Assert.Equal((8, 9), (Pref("Zoom2"), Pref("Ammo2")));
        Assert.False(Shown("Buy Gun"));

        // The iOS stub restores only ids both registered and marked paid, so this also shows noads
        // was registered at startup; restoring it sets noads and hides the banners.
        Singleton<PaymentManager>.Instance.MarkPaid("noads");
        Click("Back", "Restore");
        Assert.Equal(1, Pref("noads"));
        Assert.Contains("ad: banners hidden", Said);
    }

    [Fact]
    public void Level_selection_pages_unlocks_and_loads_the_level()
    {
        Click("Play", "Play");
        // The second level starts locked, with its button not interactable.
        Assert.False(UI.LevelButtons[1].GetComponent<Button>().interactable);
        // Two clicks reach Page 3, and the third must stay there rather than wrap to Page 1.
        Click("Next Page", "Next Page", "Next Page");
        Assert.True(Shown("Page 3") && !Shown("Page 2") && !Shown("Page 1"));
        Click("Previous Page");
        Assert.True(Shown("Page 2") && !Shown("Page 3"));
        // Level keys sit one below the button number: Lock 7 sets level6, and Unlock All sets
        // level1 to level14, every level after the first.
        Click("Lock 7");
        Assert.Equal(1, Pref("level6"));
        Assert.True(Shown("7") && !Shown("Lock 7"));
        Click("Unlock All");
        Assert.All(Enumerable.Range(1, 14), i => Assert.Equal(1, Pref("level" + i)));

        // LevelNo saves 7 for button 8 while CurrentSelectedLevel keeps 8; the level object is
        // found only after Run(0), so loading ends after the click returns.
        GameObject.Find("8").GetComponent<Button>().onClick.Invoke();
        Assert.True(Shown("Loading Panel"));
        Assert.Equal((7, 8), (Pref("LevelNo"), UI.CurrentSelectedLevel));
        EngineHost.Run(0);
        Assert.Equal("Level 8", GameObject.FindWithTag("CurrentLevel").name);
    }

    [Fact]
    public void Init_levels_makes_the_numbered_level_buttons()
    {
        // The method is found by its context-menu label rather than its name, and Single throws if
        // none or several carry that label.
        var initLevels = typeof(UIManager).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == "Init Levels");
        initLevels.Invoke(UI, null);
        // levelsParent is read by field name, so renaming that private field breaks the test; the
        // buttons must be named 1 to 15 in child order.
        var parent = (Transform)typeof(UIManager).GetField("levelsParent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UI);
        Assert.Equal(Enumerable.Range(1, 15).Select(i => i.ToString()), Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name));
    }

    [Fact]
    public void Gameplay_starts_the_chosen_level_in_its_range()
    {
        // Planting stale counts checks that starting a level resets them: the counter reads 0 / 5
        // despite the 3 and 2 set here.
        PlayerPrefs.SetInt("level6", 1);
        ZombieAI.totalZombiesToKill = 3;
        ZombieAI.restZombies = 2;
        Click("Play", "Play", "Next Page", "7");
        // Level 7 is in the second group, so the player takes Start 2's x and only Environment 2
        // is active, with the Light object inactive.
        Assert.Equal("Level 7", GameObject.FindWithTag("CurrentLevel").name);
        Assert.Equal(GameObject.Find("Start 2").transform.position.x, GameObject.FindWithTag("Player").transform.position.x);
        Assert.True(Shown("Environment 2") && !Shown("Environment 1") && !Shown("Environment 3") && !Shown("Light"));
        Assert.Equal("Zombies To Kill 0 / 5", GameObject.Find("Zombies").GetComponent<Text>().text);
        Assert.Equal(0, GameObject.Find("Health").GetComponent<Image>().fillAmount);
        Assert.True(Shown("Gameplay Screen") && !Shown("Loading Panel"));

        Click("Pause");
        // After a second of engine time the pause must still hold, with time frozen and the HUD
        // hidden.
        EngineHost.Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Shown("HUD"));
    }

    [Fact]
    public void Zombies_spawn_a_second_in_then_every_three_seconds_at_a_spawn_point()
    {
        Click("Play", "Play", "1");
        // The ranges give a few steps of slack around the spawn times named in the test.
        Assert.InRange(RunUntilZombies(1), 55, 65);
        var zombie = Zombies()[0].transform;
        // Single fails unless the zombie shares its x with exactly one spawn point, whose z and
        // rotation it must also copy.
        var spawn = new[] { "Spawn 1", "Spawn 2" }.Select(n => GameObject.Find(n).transform).Single(s => s.position.x == zombie.position.x);
        Assert.Equal((spawn.position.z, spawn.rotation.y), (zombie.position.z, zombie.rotation.y));
        Assert.Equal(GameObject.FindWithTag("CurrentLevel").transform, zombie.parent);
        Assert.InRange(RunUntilZombies(2), 175, 185);
    }

    [Fact]
    public void A_zombie_walks_with_its_animation_and_attacks_a_barrier()
    {
        Click("Play", "Play", "1");
        RunUntilZombies(1);
        EngineHost.Run(0);
        var zombie = Zombies()[0];
        var behaviour = zombie.GetComponent<ZN_ZombieBasicBehavior>();
        // The behaviour's Zombie field is the first child, the model, and state 2 means walking
        // with the walk animation.
        Assert.Same(behaviour.Zombie.transform, zombie.transform.GetChild(0));
        Assert.StartsWith("Zombie Model", behaviour.Zombie.name);
        Assert.True(behaviour.zombieState == 2 && behaviour.Zombie.GetComponent<Animation>().IsPlaying("walk"));
        float z = zombie.transform.position.z;
        EngineHost.Run(1);
        // In one second the zombie must move 0.8 to 1 unit toward lower z.
        Assert.InRange(z - zombie.transform.position.z, 0.8f, 1f);

        // A barrier placed on the zombie switches it to state 10 at once; a moment later it may be
        // 10 or 11, and the animation is attack plus state − 9, so 10 plays attack1 and 11 plays
        // attack2.
        var barrier = new GameObject("Barrier") { tag = "barrier" };
        barrier.AddComponent<BoxCollider>();
        barrier.transform.position = zombie.transform.position;
        EngineHost.Run(0);
        Assert.Equal(10, behaviour.zombieState);
        EngineHost.Run(0.1f);
        Assert.Contains(behaviour.zombieState, new[] { 10, 11 });
        Assert.True(behaviour.Zombie.GetComponent<Animation>().IsPlaying("attack" + (behaviour.zombieState - 9)));
    }

    [Fact]
    public void Zombies_turn_to_the_destination_escape_fall_and_die()
    {
        Click("Play", "Play", "1");
        RunUntilZombies(1);
        EngineHost.Run(0);
        var zombie = Zombies()[0].transform;
        // Only x and z enter the dot product, so the zombie must face the world origin in the
        // horizontal plane, within 0.001.
        Vector3 forward = zombie.rotation * new Vector3(0, 0, 1), toDestination = (Vector3.zero - zombie.position).normalized;
        Assert.InRange(forward.x * toDestination.x + forward.z * toDestination.z, 0.999f, 1.001f);

        var shot = Zombies()[0];
        // A shot kill raises the kill count to 1 and plays fallToFace; the body is gone within 1.1
        // s.
        Assert.True(Program.Shoot());
        Assert.Equal(1, ZombieAI.totalZombiesToKill);
        Assert.True(shot.transform.GetChild(0).GetComponent<Animation>().IsPlaying("fallToFace"));
        EngineHost.Run(1.1f);
        Assert.True(shot == null);

        RunUntilZombies(1);
        // Last with an enabled collider picks a zombie that is not already dying, and the bullet
        // is destroyed at once so it can hit only that one.
        var hit = Zombies().Last(z => z.GetComponent<BoxCollider>().enabled);
        var bullet = new GameObject("Bullet") { tag = "Bullet" };
        bullet.AddComponent<BoxCollider>();
        bullet.transform.position = hit.transform.position;
        EngineHost.Run(0);
        Object.Destroy(bullet);
        Assert.False(hit.GetComponent<ZN_ZombieBasicBehavior>().enabled);
        Assert.True(hit.transform.GetChild(0).GetComponent<Animation>().IsPlaying("fallToFace"));
        EngineHost.Run(0.7f);
        Assert.True(hit == null);
        // This bullet kill leaves the count at 1, unlike the shot above.
        Assert.Equal(1, ZombieAI.totalZombiesToKill);

        // Steps until a zombie escapes, failing after 1200; within 0.2 s after that, exactly one
        // of the zombies captured then must be destroyed.
        for (int i = 0; ZombieAI.restZombies == 0; i++)
        {
            Assert.True(i < 1200, "no zombie escaped");
            EngineHost.Run(0);
        }
        var zombies = Zombies();
        EngineHost.Run(0.2f);
        Assert.Single(zombies, z => z == null);
    }

    [Fact]
    public void An_enemy_at_the_player_ends_the_game_once()
    {
        Click("Play", "Play", "1");
        RunUntilZombies(1);
        // Moving a zombie onto the player ends the game within one frame.
        Zombies()[0].transform.position = GameObject.FindWithTag("Player").transform.position;
        EngineHost.Run(0);
        Assert.True(Shown("Game Over Menu") && !Shown("Gameplay Screen"));
        Assert.True(UI.paused && Time.timeScale == 0);
        Assert.Contains("sound: gameOverSound", Said);
        Assert.Contains("ad: cross-promo banner in Game Over Banner", Said);
        // Calling ShowGameOver again must not replay the sound, so the sound line appears exactly
        // once.
        UI.ShowGameOver();
        Assert.Single(Said.Split('\n'), line => line.Contains("sound: gameOverSound"));
    }

    [Fact]
    public void Killing_the_goal_clears_the_level_once()
    {
        Click("Play", "Play", "1");
        // Five shot kills reach the goal of 5 shown by the counter.
        for (int kill = 0; kill < 5; kill++)
        {
            RunUntilZombies(1);
            EngineHost.Run(0);
            Assert.True(Program.Shoot());
        }
        Assert.True(Shown("Level Clear Menu") && UI.paused && Time.timeScale == 0);
        // Clearing pays 100 coins and unlocks level1, the second level's button; a second
        // ShowGameClear must not pay again.
        Assert.Equal(100, Pref("Coins"));
        Assert.Equal(1, Pref("level1"));
        Assert.True(UI.LevelButtons[1].GetComponent<Button>().interactable);
        Assert.Contains("sound: gameCompleteSound", Said);
        UI.ShowGameClear();
        Assert.Equal(100, Pref("Coins"));

        // LevelNo 14 is the fifteenth and last level; the full-screen ad line is counted exactly,
        // so it must appear twice in all across the clears and this Play Next.
        PlayerPrefs.SetInt("LevelNo", 14);
        Click("Play Next");
        UI.ShowGameClear();
        Assert.Equal(2, Said.Split('\n').Count(line => line == "ad: full-screen ad shown"));
    }

    [Fact]
    public void In_game_menus_pause_resume_restart_and_leave()
    {
        Click("Play", "Play", "1");
        // Pausing shows a video interstitial, and Resume restores time scale 1 along with the HUD.
        Click("Pause");
        Assert.True(Shown("Pause Menu") && !Shown("Gameplay Screen"));
        Assert.Contains("ad: video interstitial shown", Said);
        Click("Resume");
        Assert.True(Time.timeScale == 1 && Shown("HUD") && Shown("Gameplay Screen"));

        RunUntilZombies(1);
        // Restart must clear every zombie and reset the escape count planted here.
        ZombieAI.restZombies = 2;
        Click("Pause", "Restart");
        Assert.True(Shown("Gameplay Screen") && !Shown("Pause Menu"));
        Assert.Empty(Zombies());
        Assert.Equal(0, ZombieAI.restZombies);

        // Main Menu from pause restores time scale 1 and hides the in-game panels, so a later
        // level does not start frozen.
        Click("Pause", "Main Menu");
        Assert.True(Shown("Main Panel") && !Shown("HUD") && !Shown("Pause Menu"));
        Assert.Equal(1, Time.timeScale);

        Click("Play", "Play", "1");
        // Play Next after clearing level 1 goes to Gun Selection rather than the next level, with
        // time running again.
        UI.ShowGameClear();
        Click("Play Next");
        Assert.True(Shown("Gun Selection") && !Shown("Level Clear Menu") && !Shown("HUD"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Rate_us_asks_even_when_rated_and_saves_rate_or_decline()
    {
        // Remind saves nothing, Decline sets isRated, and Rate logs the Android store address set
        // at startup.
        Click("Rate Us", "Remind");
        Assert.Equal(0, Pref("isRated"));
        Click("Rate Us", "Decline");
        Assert.Equal(1, Pref("isRated"));
        Click("Rate Us", "Rate");
        Assert.Contains("store page: market://details?id=com.example.zombiesniper", Said);
        // Once rated, ShowRateUs only thanks the player, a frame later; Ok closes that message.
        RateUs.SharedInstance.ShowRateUs();
        EngineHost.Run(0);
        Assert.Equal("Thanks for Support!", GameObject.Find("Title").GetComponent<Text>().text);
        Click("Ok");

        // ShowRateUsAtLevel asks only while isRated is 0 and at the level matching gameplayNumber:
        // rated gives false, then level 2 gives false and level 3 gives true, opening the dialog.
        RateUs.SharedInstance.gameplayNumber = 3;
        Assert.False(RateUs.SharedInstance.ShowRateUsAtLevel(3));
        PlayerPrefs.SetInt("isRated", 0);
        Assert.False(RateUs.SharedInstance.ShowRateUsAtLevel(2));
        Assert.True(RateUs.SharedInstance.ShowRateUsAtLevel(3));
        Assert.True(Shown("Remind"));
    }

    [Fact]
    public void More_games_and_the_exit_popup()
    {
        // Back on the main menu opens the exit popup; No closes it without quitting, and Yes
        // requests a quit.
        Click("More Games");
        Assert.Contains("ad: more games page shown", Said);
        Click("Back", "No");
        Assert.False(Shown("Exit Game") || EngineHost.QuitRequested);
        Click("Back", "Yes");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void Share_hands_text_and_image_to_the_share_sheet()
    {
        // The share sheet line joins title and text with a bar and adds image when a texture is
        // passed.
        SocialSharingManager.ShowNativeShareDialog("Zombies", "Play with me");
        SocialSharingManager.ShowNativeShareDialog("Zombies", "My score", new Texture2D(4, 4));
        Assert.Contains("share sheet: Zombies | Play with me", Said);
        Assert.Contains("share sheet: Zombies | My score | image", Said);
    }

    [Fact]
    public void The_player_looks_at_the_target_and_platform_buttons_follow_their_platform()
    {
        Click("Play", "Play", "1");
        var player = GameObject.FindWithTag("Player").transform;
        // A target 3 units along x must turn the player to face +x after one frame.
        GameObject.FindWithTag("TargetArea").transform.position = player.position + new Vector3(3, 0, 0);
        EngineHost.Run(0);
        Assert.InRange((player.rotation * new Vector3(0, 0, 1)).x, 0.999f, 1.001f);

        Click("Pause", "Main Menu");
        // Restore checks its platform flags only when enabled, so each change is followed by
        // deactivating and reactivating it: Android on shows it, Android off hides it, and iPhone
        // shows it again.
        var restore = GameObject.Find("Restore");
        restore.SetActive(false);
        restore.SetActive(true);
        Assert.True(restore.activeSelf);
        typeof(PlatformSpecificButton).GetField("enableAndroid", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(restore.GetComponent<PlatformSpecificButton>(), false);
        restore.SetActive(false);
        restore.SetActive(true);
        Assert.False(restore.activeSelf);
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        restore.SetActive(false);
        restore.SetActive(true);
        Assert.True(restore.activeSelf);
    }
}
