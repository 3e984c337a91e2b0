// Stand-in for the touch-controls asset's on-screen buttons (ETCInput): not the asset. The host
// holds a button by its name.
using System.Collections.Generic;

public static class ETCInput
{
    public static readonly HashSet<string> held = new HashSet<string>();

    public static bool GetButton(string buttonName) => held.Contains(buttonName);
}
