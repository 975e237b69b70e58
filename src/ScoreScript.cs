using UnityEngine;

public class ScoreScript : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can change the score and lives without a reference; Start resets
    /// both to 0 and 3.
    /// </summary>
    public static int Score;
    public static int Lives;
    
 
    private float nativeWidth = 1024f;
    private float nativeHeight = 768f;

    // Use this for initialization
    void Start()
    {
        Score = 0;
        Lives = 3;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void addScore(int points)
    {
        Score += points;
    }

    public static void addLife()
    {
        Lives++;
    }


    /// <summary>
    /// The ball sent this upwards on reaching the BallLost zone: it waits on the paddle until the
    /// player releases the button.
    /// </summary>
    void ballLost()
    {
        playerController.ballHitPaddle = true;
    }

      void OnGUI()
    {
        // Laid out for the native 1024x768 and scaled to the screen.
        float sx = Screen.width / nativeWidth;
        float sy = Screen.height / nativeHeight;
        GUI.Label(new Rect(10 * sx, 10 * sy, 200 * sx, 30 * sy), "Puntos: " + Score);
        GUI.Label(new Rect(nativeWidth * sx - 210 * sx, 10 * sy, 200 * sx, 30 * sy), "Vidas: " + Lives);
    }
}
