// The start: does Unity's part (see Scene) for the sample or another categories file, then reads
// one command a line, presses that button, runs a frame and prints what the screen shows.
using System;
using UnityEngine;

if (args.Length != 1)
{
    Console.WriteLine("usage: dotnet run --project example -- CATEGORIES.json");
    return 1;
}
var scene = new Scene(Scene.LoadCategories(args[0]));
scene.PlayIntro();
Console.Write(scene.Screen());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        string refused = scene.Press(line);
        if (refused != null) Console.WriteLine(refused);
    }
    catch (Exception e)
    {
        Debug.Log(e);
    }
    PlayerLoop.Frame();
    Console.Write(scene.Screen());
}
if (Application.quitRequested) Console.WriteLine("The game has quit.");
return 0;
