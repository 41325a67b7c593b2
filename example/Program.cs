// Fa la parte di Unity: carica il menu, esegue i fotogrammi con i tasti letti dallo standard input e stampa lo schermo
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

var quit = false;
Application.quitting += () => quit = true;
Scenes.Load("Menu");
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    //Una riga: i tasti premuti, "xN" fotogrammi, "click NOME" prima dei fotogrammi
    var frames = 1;
    Input.held.Clear();
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    for (var i = 0; i < words.Length; i++)
    {
        if (words[i] == "click" && i + 1 < words.Length)
        {
            Scenes.Click(words[++i]);
        }
        else if (words[i].StartsWith("x") && int.TryParse(words[i].Substring(1), out var n))
        {
            frames = n;
        }
        else if (Enum.TryParse<KeyCode>(words[i], out var key) && Enum.IsDefined(key))
        {
            Input.held.Add(key);
        }
        else
        {
            Console.Error.WriteLine("Tasto sconosciuto: " + words[i]);
        }
    }
    for (var f = 0; f < frames && !quit; f++)
    {
        Engine.Step();
    }
    if (!quit)
    {
        Console.WriteLine(Screen());
    }
}

// Cio' che lo schermo mostra, letto dagli oggetti del gioco
static string Screen()
{
    var screen = SceneManager.GetActiveScene().name;
    if (screen == "Test")
    {
        var timer = GameObject.Find("Manager").GetComponent<Timer>();
        screen += $" | {timer.scoreView.text} | {timer.timeView.text}";
        foreach (var name in new[] { "PlayerOne", "PlayerTwo" })
        {
            var player = GameObject.Find(name);
            var oxygen = player.GetComponent<OxygenController>();
            var beam = player.GetComponent<LineRenderer>();
            screen += $" | {name} {player.transform.position} O2 {oxygen.oxygenLevel:0.0} barra {oxygen.oxygenBar.fillAmount:0.00}"
                + $" doppio salto {Shows(player.GetComponent<PlayerContoller>().doubleJumpUI)} raggio {beam.GetPosition(0)}-{beam.GetPosition(1)}";
        }
        screen += $" | CanvasMenu {Shows(Scenes.canvas)} ResumeButton {Shows(Scenes.resume)}";
    }
    return screen + " | timeScale " + Time.timeScale;
}

static string Shows(GameObject shown)
{
    return shown.activeInHierarchy ? "si" : "no";
}
