using System.Collections;
using System.Text;
using TMPro;
using UnityEngine;

public class DebugLogToScreen : MonoBehaviour
{
    private Queue _log = new Queue();
    private string _logString;

    private const int _maxTotalChars = 290;
    private const int MaximumLogLines = 28;

    TextMeshProUGUI m_TextMeshPro;
    private int _updateFrames;
    private bool _queueNewString;

    /// <summary>
    /// This is never trimmed, unlike _log. The 8*1024 is only its starting capacity.
    /// </summary>
    public StringBuilder fullLog = new StringBuilder(8*1024);

    void Start()
    {
        m_TextMeshPro = GetComponent<TextMeshProUGUI>();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static log event from calling
        // a disabled or destroyed component.
        Application.logMessageReceived += HandleLog;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }



    /*
     * Pushes the queued log text to the text component when a new string is waiting
     */
    void FixedUpdate()
    {
        if (_queueNewString && _updateFrames % 30 == 0)
        {
            m_TextMeshPro.text = _logString;
            _queueNewString = false;
        }
    }

    /*
     * This receives any log from the main Debug.Log in Unity
     */
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // We delete any new line or carriage return in the input strings
        _logString = logString;
        _logString = _logString.Replace('\n', ' ');
        _logString = _logString.Replace('\r', ' ');

        // We add [] around the type, so that we can see which type of log it is
        var newString = "\n [" + type + "] : " + _logString;

        // We wrap the string after _maxTotalChars, so that each line fits nicely for when we copy paste from inGame to the rest of the codebase
        for (int i = 0; i < newString.Length; i += _maxTotalChars)
        {
            // Full chunks get a trailing newline, but the remainder does not, because the next
            // message starts with one. A 600-char message gives chunks of 290, 290 and 20.
            if (newString.Length - i >= _maxTotalChars)
            {
                var line = (newString.Substring(i, _maxTotalChars) + "\n");
                _log.Enqueue(line);
                fullLog.Append(line);
            }
            else
            {
                var line = (newString.Substring(i, newString.Length - i));
                _log.Enqueue(line);
                fullLog.Append(line);
            }
        }

        // Only keep the most recent lines in the inGame Debug Log
        while (_log.Count > MaximumLogLines)
        {
            // The limit counts wrapped chunks, not whole messages.
            _log.Dequeue();
        }

        // For exceptions we also add the stack trace, so we can see where the error was thrown
        if (type == LogType.Exception)
        {
            // This is added after the trim, so a stack trace can push the queue one past
            // MaximumLogLines until the next message arrives.
            var debugOutputFilepath = "\n" + stackTrace;
            _log.Enqueue(debugOutputFilepath);
            fullLog.Append(debugOutputFilepath);
        }

        // We join the queued strings into the text that is displayed
        _logString = string.Empty;
        foreach (string logMessage in _log)
        {
            _logString += logMessage;
        }

        _queueNewString = true;
    }
}
