// Drives the player's layout through the scripts as the player does: presses and clicks, a frame each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
    private readonly Player player = new Player ();
    private readonly StringWriter output = new StringWriter ();
    private bool begun;

    public GameTests () {
        Console.SetOut (output);
    }

    private GameController gC => player.gC;

    /// <summary>
    /// Runs the first frame if it has not run yet, then one frame a command.
    /// </summary>
    private void Play (params string[] commands) {
        if (!begun) {
            Engine.Frame (null);
            begun = true;
        }
        foreach (string command in commands) {
            player.Command (command);
        }
    }

    private static bool Clickable (IEnumerable<GameObject> objects) {
        return objects.All (obj => obj.GetComponent<Collider2D> ().enabled);
    }

    private static bool Unclickable (IEnumerable<GameObject> objects) {
        return objects.All (obj => !obj.GetComponent<Collider2D> ().enabled);
    }

    [Fact]
    public void StartShowsTurnAndHandsBlackTheBoard () {
        Play ("press start");

        Assert.True (gC.yourTurn.activeSelf);
        Assert.True (gC.optionsMenuButton.activeSelf);
        Assert.True (Clickable (gC.blacks));
        Assert.True (Unclickable (gC.whites));
        Assert.Equal (Color.black, gC.background.GetComponent<SpriteRenderer> ().color);
    }
}
