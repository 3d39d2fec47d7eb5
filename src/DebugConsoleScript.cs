/*
 * Adds console commands for logging and settings. On wake it registers log, stoplog, loglevel and
 * clearprefs with DebugConsole; each receives the typed words, with the command name at index 0,
 * and returns the text to print. Log targets are delegates added to or removed from
 * Logger.LogFunc, and LogOut clears player prefs and reloads UIScene.
 */
using UnityEngine;

public class DebugConsoleScript : MonoBehaviour
{
    private static DebugConsoleScript _inst;
    
    public void toggleConsole ()
    {
        if (DebugConsole.IsOpen)
        {
            DebugConsole.IsOpen = false;
        }
        else
        {
            DebugConsole.IsOpen = true;
        }
    }
    
    public void Awake ()
    {
        if (_inst == null)
        {
            _inst = this;

            DebugConsole.RegisterCommand("log", AddLogTarget);
            DebugConsole.RegisterCommand("stoplog", RemoveLogTarget);
            DebugConsole.RegisterCommand("loglevel", SetLogLevel);
            DebugConsole.RegisterCommand("clearprefs", ClearPlayerPrefs);
        }
    }
    
    public object LogOut (string[] args)
    {
        ClearPlayerPrefs(args);
        
        Application.LoadLevel( "UIScene" );
        
        return "logging out";
    }
    
    public object ClearPlayerPrefs (string[] args)
    {
        PlayerPrefs.DeleteAll();
        return "player prefs cleared";
    }
    
    public object SetLogLevel(string[] args)
    {
        // args[1] is the level: a number such as "3" is stored directly; otherwise it must equal
        // an enum name written in lower case, which is mapped through levelToInt.
        if (args.Length > 1) {
            string level = args[1];
            int intLevel = 0;
            if (System.Int32.TryParse(level, out intLevel)) {
                Logger._level = intLevel;
                return "log level set!";
            }
            System.Array arr = System.Enum.GetValues(typeof(Logger.Level));
            foreach (object i in arr)
            {   
                // Only the enum name is lower-cased, so an argument typed with capitals never
                // matches and falls through to the usage text.
                if ((i.ToString().ToLower()).Equals(level))
                {
                    Logger._level = Logger.levelToInt[((Logger.Level)i)];
                    return "log level set!";
                } 
            }
        }
        return
            "error in usage.  Correct usage:\n" +
            "loglevel *level*\n" +
            "Level can be 0-10 or any of the enums specified in the Logger.Level enum " +
            "The purpose of setting a log level  " +
            "is to filter out spammy messages to see more critical ones, or turn the logger off altogether " +
            "if you don't want any messages to be logged."    
            ;
    }
    
    public object AddLogTarget (string[] args)
    {
        if (args.Length > 1) {
            // The chosen target name is logged through the existing targets before the new one is
            // added.
            Logger.Log(args[1]);
            switch (args[1]) {
            case "console":
                // LogFunc is a multicast delegate, so each call adds another copy, and every
                // message is then written once per copy.
                Logger.LogFunc += ConsoleLog;
                return "console logging";
            case "debug":
                Logger.LogFunc += Debug.Log;
                return "default logging";
            }
        }
        return
            "error in usage.  Correct usage:\n" +
            "log *target*\n" +
            "Starts logging on the targeted output.  Currently this supports console, which traces " +
            "to the debug console itself, and debug which traces to the Debug.Log function.  " +
            "More than one function can be actively logging, and in fact the same function can " +
            "be logging multiple times, so be careful how you add targets to the logger."
            ;
    }
    
    public object RemoveLogTarget (string[] args)
    {
        if (args.Length > 1) {
            Logger.Log(args[1]);
            switch (args[1]) {
            case "console":
                // Removing takes off one copy; removing a target that was never added leaves
                // LogFunc unchanged.
                Logger.LogFunc -= ConsoleLog;
                return "console logging removed";
            case "debug":
                Logger.LogFunc -= Debug.Log;
                return "default logging removed";
            }
        }
        return
            "error in usage.  Correct usage:\n" +
            "stoplog *target*\n" +
            "Removes one instance of the passed log target (same options as log)";
    }
    
    /// <summary>
    /// Static adapter with a single object parameter, so it can be added to LogFunc alongside
    /// Debug.Log.
    /// </summary>
    public static void ConsoleLog (System.Object message)
    {
        DebugConsole.Log(message);
    }
}
