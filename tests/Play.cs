using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game on a first launch, through the example's own scenes, and types lines as a player would.
public abstract class Play
{
    protected Play()
    {
        // Prefs live in a file and timeScale is static, so both would carry over from an earlier
        // test, such as a pause's 0.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Program.Boot();
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Assert.Null(Program.Do(line));
    }

    protected static MainMenuManager Menu => MainMenuManager.MMInstance;
    protected static GameManager Game => GameManager.GMInstance;
}
