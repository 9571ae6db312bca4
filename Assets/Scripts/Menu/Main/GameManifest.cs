/*
 * Acts as the match controller that enemies and other scripts find through the "GameController"
 * tag. It keeps the player objects and an enemy score that starts at baseEnemyScore and falls as
 * enemies die. Once that score is zero or below, the game freezes and the label names the player
 * with the higher score. Each frame it also reads input for the game-over screen (restart or menu)
 * and for pausing, which freezes time and lowers global audio volume.
 */
using UnityEngine;
using XInputDotNetPure;

public class GameManifest : MonoBehaviour
{
    public GameObject[] players;
    public GameObject gameOverScreen;
    public GameObject pauseScreen;
    public GameObject gameOverLabel;
    public GameObject enemyScoreLabel;

    bool gameIsOver;
    bool paused;

    public int baseEnemyScore = 5000;
    private int enemyScore;
    /// <summary>
    /// GenericEnemy subtracts each dying enemy's scoreValue through this property.
    /// </summary>
    public int EnemyScore
    {
        get { return enemyScore; }
        set { enemyScore = value; }
    }

	void Awake()
    {
        // Reset when the scene loads, so a reloaded level starts from the full value.
        EnemyScore = baseEnemyScore;
    }

    public void GameOver()
    {
        // Disable game time
        Time.timeScale = 0;

        gameOverScreen.SetActive(true);
        gameIsOver = true;

        // Find winner
        PlayerManifest p1 = players[0].GetComponent<PlayerManifest>();
        PlayerManifest p2 = players[1].GetComponent<PlayerManifest>();
        // On equal scores this picks p2, but the equality test below shows the draw text instead,
        // so that choice is never displayed.
        PlayerManifest winner = (p1.Score > p2.Score ? p1 : p2);

        // Set label
        if (p1.Score == p2.Score)
            gameOverLabel.GetComponent<UILabel>().text = "Draw !\nScore : " + p1.Score + ".";
        else
            gameOverLabel.GetComponent<UILabel>().text = "Player " + winner.ID + " wins !\nScore : " + winner.Score + " points.";
    }

    void Update()
    {
        // Update gui
        enemyScoreLabel.GetComponent<UILabel>().text = EnemyScore.ToString();

        // Check if end game
        if (enemyScore <= 0)
        {
            // Runs every frame while the score stays at or below zero, rewriting the screen and
            // label each time.
            GameOver();
        }

        // Game-over input is read before pause input; pausing itself is blocked once the game is
        // over.
        GameOverStateUpdate();
        PauseStateUpdate();
    }

    void GameOverStateUpdate()
    {
        if (gameIsOver)
        {
            // Reset this scene to play again
            if (Input.GetButtonDown("1_Start") || Input.GetButtonDown("2_Start"))
            {
                 // Reset game time
                Time.timeScale = 1;

                // Reload level
                Application.LoadLevel(Application.loadedLevel);
            }
            // Back to the menu
            if (Input.GetButtonDown("1_Select") || Input.GetButtonDown("2_Select"))
            {
                // Reset game time
                Time.timeScale = 1;

                // Select on the end screen loads the menu scene.
                Application.LoadLevel("Menu");
            }
        }
    }

    void PauseStateUpdate()
    {
        if (paused)
        {
            // Start resumes and Select leaves for the menu; both reset timeScale and volume
            // because these are global and would otherwise carry over.
            if (Input.GetButtonDown("1_Start") || Input.GetButtonDown("2_Start"))
            {
                // Reset game time
                Time.timeScale = 1;
                paused = false;
                // Restore music volume
                AudioListener.volume = 1;

                pauseScreen.SetActive(false);
            }
            // Back to the menu
            if (Input.GetButtonDown("1_Select") || Input.GetButtonDown("2_Select"))
            {
                // Reset game time
                Time.timeScale = 1;
                // Restore music volume
                AudioListener.volume = 1;

                Application.LoadLevel("Menu");
            }
        }
        else if (!gameIsOver)
        {
            // Only reached while not paused and not over, so Start on the end screen restarts the
            // level instead of pausing.
            if (Input.GetButtonDown("1_Start") || Input.GetButtonDown("2_Start"))
            {
                // Pause game time
                Time.timeScale = 0;
                paused = true;
                // Reduce music volume
                AudioListener.volume = 0.2f;

                pauseScreen.SetActive(true);
            }
        }
    }
}
