// Starts the free insale popup the way a scene does: a FreeInsaleInitiatlizer beside the host's
// scene shows it half a second after its Start; one of its choices then closes it.
using System;
using UnityEngine;

public static class FreeInsaleExample
{
    public static void Main()
    {
        GameScene.Build();
        Program.Wait(1f);
        FreeInsaleUI ui = UnityEngine.Object.FindObjectOfType<FreeInsaleUI>();
        ui.OnClosed += pCloseType => Console.WriteLine("-- FreeInsaleUI closed: " + pCloseType);
        Wiring.Set(new GameObject("FreeInsale").AddComponent<FreeInsaleInitiatlizer>(), "_freeInsaleUI", ui);

        Program.Wait(0.45f);
        Console.Write("-- 0.45 s after Start:\n" + Program.Show());
        Program.Wait(0.1f);
        Console.Write("-- 0.55 s after Start:\n" + Program.Show());
        Program.Run("click InsaleNotNow");
        Console.Write("-- after click InsaleNotNow:\n" + Program.Show());
    }
}
