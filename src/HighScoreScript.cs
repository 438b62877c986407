/*
 * Uploads and downloads leaderboard entries over HTTP with Unity's WWW, through a static instance
 * set in Awake. AddNewHighScore sends the escaped name and the score under privateCode, and a
 * successful upload triggers a download under publicCode. The reply is parsed as one name|score
 * line per entry into highScoresList and passed to the HighScoreShower on the same object.
 */
using UnityEngine;
using System.Collections;

public class HighScoreScript : MonoBehaviour
{

    public string privateCode;
    public string publicCode;

    public string webURL;

    public Highscore[] highScoresList;

    static HighScoreScript instance;

    public HighScoreShower HSS;
    void Awake()
    {
        instance = this;
        HSS = GetComponent<HighScoreShower>();
    }

    public static void AddNewHighScore(string userName, int score)
    {
        // Needs an instance whose Awake has run; if several exist, the last to wake receives every
        // call.
        instance.StartCoroutine(instance.UploadNewHighScore(userName, score));
    }

    IEnumerator UploadNewHighScore(string userName, int score)
    {
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(userName) + "/" + score);

        // Waits for the request to finish; on error nothing further happens.
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            GetHighScores();
        }
    }

    public void GetHighScores()
    {
        StartCoroutine("DownloadHighScores");
    }

    IEnumerator DownloadHighScores()
    {
        WWW www = new WWW(webURL + publicCode + "/pipe/");

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            FormatHighScores(www.text);
            HSS.OnHighscoresDownloaded(highScoresList);
        }
    }

    void FormatHighScores(string textStream)
    {
        // Empty lines are dropped; a line lacking a second field or holding a non-integer score
        // throws, and the shower is never called.
        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

        highScoresList = new Highscore[entries.Length];

        for (int i = 0; i < entries.Length; i++)
        {
            string[] entryInfo = entries[i].Split(new char[] { '|' });

            string userName = entryInfo[0];
            int score = int.Parse(entryInfo[1]);

            highScoresList[i] = new Highscore(userName, score);

            print(highScoresList[i].userName + " : " + highScoresList[i].score);

        }
    }

    public struct Highscore
    {
        public string userName;
        public int score;

        public Highscore(string _userName, int _score)
        {
            userName = _userName;
            score = _score;
        }
    }
}
