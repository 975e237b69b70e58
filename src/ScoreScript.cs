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


      void OnGUI()
    {
    }
}
