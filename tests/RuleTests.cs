/*
 * Checks two zombie rules by driving the game from its first launch through the GameTest helpers.
 * The first test pauses play, then forces each state of one zombie's ZN_ZombieBasicBehavior with
 * an expired cooldown, calls Update directly, and compares the states it reaches and the new
 * cooldown against fixed tables. The second test moves each new zombie onto the destination and
 * counts escapes until the game ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The zombie rules that the gameplay rests on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Zombie_states_change_by_their_tables_and_timers()
    {
        Click("Play", "Play", "1");
        RunUntilZombies(1);
        Click("Pause");
        EngineHost.Run(0);
        var behaviour = Zombies()[0].GetComponent<ZN_ZombieBasicBehavior>();
        // Each key maps to the sorted set of states that one Update may pick from it. GameTest
        // seeds Random with 1, so the 200 tries per state run the same way every time.
        var tables = new Dictionary<int, int[]>
        {
            [0] = new[] { 0, 1, 2 }, [1] = new[] { 0, 1, 2, 3 }, [2] = new[] { 0, 1, 2, 3 }, [3] = new[] { 4 },
            [4] = new[] { 5, 6 }, [5] = new[] { 5, 6 }, [6] = new[] { 0 }, [8] = new[] { 0 }, [9] = new[] { 0 },
            [10] = new[] { 10, 11 }, [11] = new[] { 10, 11 }, [12] = new[] { 2, 3 },
        };
        foreach (var table in tables)
        {
            int from = table.Key;
            var seen = new SortedSet<int>();
            for (int i = 0; i < 200; i++)
            {
                behaviour.zombieState = from;
                // A negative cooldown makes the next Update change state at once.
                behaviour.stateChangerCD = -1;
                behaviour.Update();
                int to = behaviour.zombieState;
                seen.Add(to);
                // The cooldown is 0.5 after leaving state 3, or after entering 3 from 2 or 12. It
                // is 1 after leaving 10 or 11, or after entering 6. Otherwise it lies between 1.5
                // and 2.5.
                if (from == 3 || to == 3 && (from == 2 || from == 12))
                {
                    Assert.Equal(0.5f, behaviour.stateChangerCD);
                }
                else if (from == 10 || from == 11 || to == 6)
                {
                    Assert.Equal(1f, behaviour.stateChangerCD);
                }
                else
                {
                    Assert.InRange(behaviour.stateChangerCD, 1.5f, 2.5f);
                }
            }
            Assert.Equal(table.Value, seen);
        }
    }

    [Fact]
    public void Only_the_escape_that_reaches_the_limit_ends_the_game()
    {
        Click("Play", "Play", "1");
        var destination = GameObject.FindWithTag("DestinationZ").transform.position;
        var health = GameObject.Find("Health").GetComponent<UnityEngine.UI.Image>();
        for (int escape = 1; escape <= 3; escape++)
        {
            Assert.False(Shown("Game Over Menu"));
            RunUntilZombies(1);
            // The ^1 index takes the newest zombie, since Zombies lists them newest last.
            Zombies()[^1].transform.position = destination;
            EngineHost.Run(0.2f);
            Assert.Equal(escape, ZombieAI.restZombies);
        }
        // Only the third escape shows the Game Over menu and pauses the game.
        Assert.True(Shown("Game Over Menu") && UI.paused);
        Assert.Equal(1f, health.fillAmount);
    }
}
