/*
 * Shows an in-game console popup, toggled by F1 in debug builds, that collects logged errors and
 * exceptions and accepts typed commands. OnEnable and OnDisable subscribe HandleLog to Unity's log
 * event, showConsole opens and closes the popup, and SetText parses each submitted line to change
 * PlayerPrefs values or delete saved best-result files.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;


public class ErrorHandlePopUp : MonoBehaviour
{
    public GameObject PopUp;
    public Text TextObj;
    /// <summary>
    /// Accumulates every error line received while subscribed; the shown code only appends to it.
    /// </summary>
    private string error;
    public InputField ifield;

    /// <summary>
    /// Popup state: 0 hidden, 1 shown; also copied to GB.consol.
    /// </summary>
    int sh;

    // Use this for initialization
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("f1") & Debug.isDebugBuild)
        {
            showConsole();
        }
    }

    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error | type == LogType.Exception)
        {
            // Each line holds the short time, active scene name and message, and the label is
            // replaced by the whole log, so lines added by SetText are overwritten by the next
            // error.
            error += "\n" + DateTime.Now.ToShortTimeString() + "   " + SceneManager.GetActiveScene().name + "   " + logString;
            TextObj.text = error;
            print("sssss " + error);
        }
    }

    public void SetText(InputField t)
    {
        TextObj.text = TextObj.text + "\n" + t.text;
        print("Text " + t.text);

        if (t.text.Contains("coin"))
        {
            // Accepted only when the first word is exactly "coin", so "coinall 5" is not handled
            // here; all digits in the line are joined, e.g. "coin 250" and "coin 2 50" both set
            // 250.
            string[] split = Regex.Split(t.text, " ");
            if (split.Length > 1 && split[0] == "coin")
            {
                int coin;
                string numbersOnly = Regex.Replace(t.text, "[^0-9]", string.Empty);
                if (int.TryParse(numbersOnly, out coin))
                {
                    PlayerPrefs.SetInt("coin", coin);
                    print("Set coin " + coin);
                    TextObj.text += "\n<color=#00ffffff>Command accepted! Set coin " + coin + "</color>";
                }
                
                

            }
        }

        if (t.text.Contains("coinall"))
        {
            string[] split = Regex.Split(t.text, " ");
            if (split.Length > 1 && split[0] == "coinall")
            {
                int coin;
                string numbersOnly = Regex.Replace(t.text, "[^0-9]", string.Empty);
                if (int.TryParse(numbersOnly, out coin))
                {
                PlayerPrefs.SetInt("coin_all", coin);
                print("Set coin " + coin);
                TextObj.text += "\n<color=#00ffffff>Command accepted! Set coin all " + coin + "</color>";
                }
            }
        }

        if (t.text == "clear mission")
        {
            // Deletes the best-result file named after GB.LevelName under persistentDataPath/best.
            File.Delete(Application.persistentDataPath + "/best/" + GB.LevelName);
            TextObj.text += "\n<color=#00ffffff>Command accepted! Clear Mission " + GB.LevelName + "</color>";
        }

            if (t.text == "deleteall")
        {
            

            PlayerPrefs.DeleteAll();
        }

        if (t.text.Contains("clear mission"))
        {
            string[] split = Regex.Split(t.text, " ");
            print(split.Length);

            // A third word, e.g. "clear mission level1", names the file to delete; the plain
            // two-word command has only two parts and skips this.
            if(split.Length>2)
            {
                File.Delete(Application.persistentDataPath + "/best/" + split[2]);
                TextObj.text += "\n<color=#00ffffff>Command accepted! Clear Mission " + split[2] + "</color>";
            }
        }


        // Clears and refocuses the field so the next command can be typed at once.
        t.text = string.Empty;
        ifield.Select();
        ifield.ActivateInputField();


    }

    public void showConsole()
    {
        if (Debug.isDebugBuild)
        {
            // sh alternates: 0 opens the popup and focuses the field, 1 closes it, then sh
            // advances and wraps back to 0 at 2.
            if (sh == 0)
            {
                PopUp.SetActive(true);
                ifield.Select();
                ifield.ActivateInputField();
            }
            if (sh == 1)
            {
                PopUp.SetActive(false);
                ifield.DeactivateInputField();
            }
            sh++;
            if (sh == 2)
                sh = 0;
            GB.consol = sh;
        }
    }

}
