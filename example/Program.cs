using System;

// Plays the battle scene from typed commands, one a line, and prints what the screen would show.
BattleScene scene = BattleScene.Build();
scene.Command("wait 0.02");
Console.Write(scene.View());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    if (scene.Command(line)) Console.Write(scene.View());
    else Console.WriteLine("Not a command: " + line);
    Console.WriteLine();
}
