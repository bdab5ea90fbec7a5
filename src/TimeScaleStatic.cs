/*
 * Keeps three chained clocks, app, game and enemy, each advanced in Update from
 * Time.unscaledDeltaTime times its own scale and the scales above it. Each delta is added to its
 * running total. The static PauseGame and ResumeGame set the game scale to 0 or 1 through the
 * singleton, which also writes Time.timeScale and the isGamePause flag.
 */
using UnityEngine;

public class TimeScaleStatic : MonoSingleton<TimeScaleStatic>
{
    /// <summary>
    /// Static, so every caller of IsGamePause shares it. Only SetGameTimeScale writes it.
    /// </summary>
    public static bool isGamePause = false;
    private float gameTimeScale = 1;
    private float appTimeScale = 1;
    private float enemyTimeScale = 1;

    private float lastGameTimeScale = 0;
    private float lastAppTimeScale = 0;
    private float lastEnemyTimeScale = 0;

    private float appTime = 0;
    private float gameTime = 0;
    private float enemyTime = 0;

    private float appDeltaTime = 0; //播放器上一帧到这一帧的时间间隔
    private float gameDeltaTime = 0;
    private float enemyDeltaTime = 0;

    void Update()
    {
        // Example: unscaled 0.02 with app 1, game 0.5 and enemy 2 gives deltas of 0.02, 0.01 and
        // 0.02. Because the chain starts from unscaled time, Time.timeScale does not affect these
        // clocks.
        appDeltaTime = Time.unscaledDeltaTime * appTimeScale;
        gameDeltaTime = appDeltaTime * gameTimeScale;
        enemyDeltaTime = gameDeltaTime * enemyTimeScale;

        appTime += appDeltaTime;
        gameTime += gameDeltaTime;
        enemyTime += enemyDeltaTime;
    }

    public float GetAppTime()
    {
        return appTime;
    }

    public float GetGameTime()
    {
        return gameTime;
    }

    public float GetEnemyTime()
    {
        return enemyTime;
    }

    public float GetAppTimeDeltaTime()
    {
        return appDeltaTime;
    }

    public float GetGameTimeDeltaTime()
    {
        // Capped per call, so a 0.1 s frame reads as 0.03. The accumulated totals use the uncapped
        // delta.
        return Mathf.Min(0.03f, gameDeltaTime);
    }

    public float GetEnemyTimeDeltaTime()
    {
        return Mathf.Min(0.03f, enemyDeltaTime);
    }

    public float GetGameTimeScale()
    {
        return this.gameTimeScale;
    }

    public float GetAppTimeScale()
    {
        return this.appTimeScale;
    }

    public float GetEnemyTimeScale()
    {
        return this.enemyTimeScale;
    }

    public void SetGameTimeScale(float v)
    {
        this.lastGameTimeScale = this.gameTimeScale;
        this.gameTimeScale = v;
        // Also sets Unity's global scale. Any value other than exactly 0 clears the pause flag.
        Time.timeScale = v;

        if (v == 0)
        {
            isGamePause = true;
        }
        else
        {
            isGamePause = false;
        }
    }

    public void SetAppTimeScale(float v)
    {
        this.lastAppTimeScale = this.appTimeScale;
        this.appTimeScale = v;
    }

    public void SetEnemyTimeScale(float v)
    {
        this.lastEnemyTimeScale = this.enemyTimeScale;
        this.enemyTimeScale = v;
        // Writes Time.timeScale as well, so whichever of the two setters ran last decides the
        // global scale. Setting 0 here leaves isGamePause unchanged.
        Time.timeScale = v;
    }

    public static bool IsGamePause()
    {
        return isGamePause;
    }

    public static void PauseGame()
    {
        TimeScaleStatic.inst.SetGameTimeScale(0 );
    }

    public static void ResumeGame()
    {
        TimeScaleStatic.inst.SetGameTimeScale(1);
    }

}
