// Stand-in for the in-game debug console: keeps the registered commands and runs typed lines through them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
	/// <summary>
	/// A console command: gets the typed words (the command name at index 0) and returns the text to print.
	/// </summary>
	public delegate object DebugCommand(string[] args);

	private static Dictionary<string, DebugCommand> _commands = new Dictionary<string, DebugCommand>();
	private static List<string> _newLines = new List<string>();

	public static bool IsOpen { get; set; }

	public static void RegisterCommand(string commandString, DebugCommand commandCallback)
	{
		_commands[commandString] = commandCallback;
	}

	/// <summary>
	/// Prints a message in the console window.
	/// </summary>
	public static void Log(object message)
	{
		_newLines.Add(message == null ? "null" : message.ToString());
	}

	/// <summary>
	/// Host entry: runs a typed line (first word the command, the words as its arguments) and returns what the
	/// console shows for it: the lines printed in the console since the last line was run, then the command's answer.
	/// </summary>
	public static string HostRun(string line)
	{
		string[] args = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string answer;
		if (args.Length == 0)
		{
			answer = string.Empty;
		}
		else
		{
			DebugCommand command;
			if (_commands.TryGetValue(args[0], out command))
			{
				object result = command(args);
				answer = (result == null) ? string.Empty : result.ToString();
			}
			else
			{
				answer = "Unknown command: " + args[0];
			}
		}
		_newLines.Add(answer);
		string shown = string.Join("\n", _newLines.ToArray());
		_newLines.Clear();
		return shown;
	}
}
