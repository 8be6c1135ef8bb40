/*
 * Runs one level: a countdown timer, a kill target display, and the failed, cleared and pause
 * screens. Ending or pausing freezes time with timeScale and swaps the player view for a menu
 * camera. At most one ad is shown per level load. Clearing a level stores an unlock flag in
 * PlayerPrefs for the current build index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelManager : MonoBehaviour
{
    public GameObject failed, cleared, pause, playScreen, mainCamera, player;
    public float timer;
    public static int coins;
    public int levelsCoins;
    public Text targetText, timeText;
    public static int enemyPlus;
    public static int enemy;
    public int totalEnemy;
    public float timeFaildCounter;
    public float playerDeadCounter;


    public AudioSource btnSound;
    public AudioSource music;

    private float tim;

    public  AdScriptIntersitial intersitial;
    bool ads;

    void Start()
    {
        
    // Time.timeScale persists across scene loads, so it must be reset here after a pause or end
    // screen set it to 0.
    Time.timeScale = 1;
        // enemy and enemyPlus are static, so they keep old values across loads unless reset here.
        enemy = totalEnemy;
        enemyPlus = 0;
        timeText.text = timer.ToString();
        mainCamera.SetActive(false);
        ads = true;
        btnSound.Stop() ;



        failed.SetActive(false);
        cleared.SetActive(false);
        pause.SetActive(false);
        // tim is the working countdown, and timer keeps the configured start value.
        tim = timer;
        if (MenuHandler.soundHandle)
        {
            music.volume = 0.3f;
        }
        else
        {
            music.volume = 0;
        }
    }
    void Update()
    {
       
        Debug.Log(enemy);
        tim -= Time.deltaTime;
        // Example: tim 125.4 shows "2:5"; the time is rounded to whole seconds before it is split,
        // and seconds are not zero-padded.
        float minutes = Mathf.Round(tim) / 60;
        float seconds = Mathf.Round(tim) % 60;
        string min = ((int)minutes).ToString();
        string sec = seconds.ToString("f0");
        timeText.text = min + ":" + sec;


        targetText.text = enemyPlus + " / " + totalEnemy;

        // Once tim reaches zero it stays there, because timeScale 0 makes deltaTime zero, so
        // MissionFailed is entered again on each later frame.
        if (tim <= 0)
        {
            MissionFailed();
        }
        if (enemy <= 0) 
        {
            // timeFaildCounter is a delay between the last enemy going and the cleared screen, so
            // a value of 2 waits about two seconds.
            timeFaildCounter -= Time.deltaTime;
        }
        if (timeFaildCounter <= 0)
        {
            MissionCleared();
        }
        // playerDeadCounter counts down only while PlayerHealth.deadbool is false, and
        // MissionFailed runs once it reaches zero.
        if (PlayerHealth.deadbool == false)
        {
            playerDeadCounter -= Time.deltaTime;
        }
        if (playerDeadCounter <= 0)
        {
            MissionFailed();
        }
    }
    public void MissionFailed()
    {
        // ads starts true in Start and is cleared after the first ad attempt from fail, clear or
        // pause.
        if (ads == true)
        {
            intersitial.showInterstitialAd();
            ads = false;
          
        }

         Time.timeScale = 0;
        failed.SetActive(true);
        player.SetActive(false);
        playScreen.SetActive(false);
        mainCamera.SetActive(true);

    }
    public void MissionCleared()
    {

        if (ads == true)
        {
            
                // If Unity Ads has nothing ready, no ad is shown, but ads is still cleared, so
                // this level makes no later attempt.
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();

                }
            ads = false;
        }

        Time.timeScale = 0;
        cleared.SetActive(true);
        failed.SetActive(false);
        player.SetActive(false);
        playScreen.SetActive(false);
        mainCamera.SetActive(true);
        Unlocked();
    }
    public void Paused()
    {
        if (ads == true)
        {
            intersitial.showInterstitialAd();
            ads= false;
          
        }
        Time.timeScale = 0;
        btnSound.Play();
        pause.SetActive(true);
        cleared.SetActive(false);
        failed.SetActive(false);
        player.SetActive(false);
        playScreen.SetActive(false);
        mainCamera.SetActive(true);
    }
   
    public void Resume()
    {
        Time.timeScale = 1;
        btnSound.Play();
        pause.SetActive(false);
        cleared.SetActive(false);
        failed.SetActive(false);
        player.SetActive(true);
        playScreen.SetActive(true);
        mainCamera.SetActive(false);
    }


    public void menu()
    {
        btnSound.Play();
        SceneManager.LoadScene(0);
    }
    public void restart() 
    {
        btnSound.Play();
        // Reloads the current scene by its index through the older Application API.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void next() 
    {
        btnSound.Play();
        // This relies on levels sitting in consecutive build indices.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    void Unlocked()
    { 
        
        // Build index 2 sets both "level1" and "level2", index 1 sets only "level1", and an index
        // outside 1 to 9 sets nothing.
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            PlayerPrefs.SetInt("level1", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            PlayerPrefs.SetInt("level1", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            PlayerPrefs.SetInt("level2", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            PlayerPrefs.SetInt("level3", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            PlayerPrefs.SetInt("level4", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 5)
        {
            PlayerPrefs.SetInt("level5", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 6)
        {
            PlayerPrefs.SetInt("level6", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 7)
        {
            PlayerPrefs.SetInt("level7", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 8)
        {
            PlayerPrefs.SetInt("level8", 1);
        }
        if (SceneManager.GetActiveScene().buildIndex == 9)
        {
            PlayerPrefs.SetInt("level9", 1);
        }
        
    }
}
