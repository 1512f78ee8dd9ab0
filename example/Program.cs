// The start: the Unity editor's part. Builds the scene, then runs one frame for each line typed.
using System;

Scene scene = new Scene();
Console.WriteLine("Each line is one frame: keys (R, Escape, Space, Left, Right, A, D), start, quit, coin N.");
string line = "";
while (line != null)
{
    Console.WriteLine(scene.Play(line));
    line = Console.ReadLine();
}
