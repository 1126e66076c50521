/*
 * Records executed script commands on a stack, each tagged with the line it came from, for later
 * pop, peek or logging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// コマンド履歴
  /// </summary>
  public class CommandHistory
  {
    protected Stack<string[]> command = new Stack<string[]>();

    public void Push(int line, string[] command)
    {
      string[] push = new string[command.Length + 1];
      push[0] = line.ToString();
      Array.Copy(command, 0, push, 1, command.Length);
      this.command.Push(push);
    }

    public string[] Pop()
    {
      return command.Pop();
    }

    public string[] Peek()
    {
      return command.Peek();
    }

    public string[][] ToArray()
    {
      return command.ToArray();
    }

    /// <summary>
    /// スタックに積まれた情報を、ログ出力
    /// </summary>
    public void Dump()
    {
      // Rebuilding a stack from ToArray reverses it, so the dump lists the oldest entry first.
      Stack<string[]> dump = new Stack<string[]>(command.ToArray());
      Debug.unityLogger.Log("dump command history stack");
      foreach (string[] cmd in dump) {
        Debug.unityLogger.Log("  " + string.Join(" ", cmd));
      }
    }
  }
}
