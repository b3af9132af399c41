// The example host: does the engine player's part for the game's scripts. It loads scene login,
// then turns each command read from standard input into clicks, typing, keys or frames, and prints
// what the scene shows.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Real time a frame takes, so that the server's messages arrive as in play.</summary>
    public static int frame_ms = 20;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Register();
        SceneManager.LoadScene("login");
        Do("wait 1");
        Console.Write(Show());
        string line;
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            if (line.Trim() == "") continue;
            Do(line.Trim());
            Console.Write(Show());
        }
        EnginePlayer.Quit();
    }

    /// <summary>type OBJECT TEXT, click METHOD, hover OBJECT, press KEY, release KEY or wait N; then frames run.</summary>
    public static void Do(string command)
    {
        string[] w = command.Split(' ', 3);
        int frames = 1;
        GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "type" when target?.GetComponent<InputField>() != null:
                target.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                break;
            case "hover" when target != null:
                target.GetComponent<IPointerEnterHandler>()?.OnPointerEnter(new PointerEventData());
                break;
            case "click" when w.Length > 1:
                Click(w[1]);
                break;
            case "press" when w.Length > 1 && Enum.TryParse(w[1], out KeyCode down):
                EnginePlayer.Press(down);
                break;
            case "release" when w.Length > 1 && Enum.TryParse(w[1], out KeyCode up):
                EnginePlayer.Release(up);
                break;
            case "wait" when w.Length > 1 && int.TryParse(w[1], out frames):
                break;
            default:
                Console.WriteLine("? type OBJECT TEXT | click METHOD | hover OBJECT | press KEY | release KEY | wait N | quit");
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            EnginePlayer.Frame();
            Thread.Sleep(frame_ms);
        }
    }

    // A button calls a public method of a behaviour of the scene.
    static void Click(string method)
    {
        foreach (MonoBehaviour b in EnginePlayer.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
            if (m == null) continue;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            return;
        }
        Console.WriteLine("no button calls " + method);
    }

    /// <summary>The scene's name, each active Text, and where the players and the bullets are.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
        foreach (GameObject g in EnginePlayer.Objects.Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Text>() != null) s.Append(g.name + ": " + g.GetComponent<Text>().text.TrimEnd().Replace("\n", " | ") + "\n");
            if (g.tag == "Player" || g.GetComponent<Throw_logic>() != null) s.Append(g.name + " " + g.transform.position + "\n");
        }
        return s.ToString();
    }
}
