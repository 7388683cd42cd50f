using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void MainScene() { }
    static void CareerScene() { }
}
