using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The engine's stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene at time 0, empty prefs and the touch controls' start value.</summary>
public abstract class EngineTest
{
    readonly StringWriter output = new StringWriter();

    protected EngineTest()
    {
        Engine.Reset();
        File.Delete(PlayerPrefs.path);
        TouchDriveControls.ACELERACION = 0.5f;
        Console.SetOut(output);
    }

    protected string Sounds => output.ToString();

    protected int Plays(string speaker) => Regex.Matches(Sounds, "sound: " + speaker + " ").Count;

    // The player's car, with a waypoint far away for its WaypointsCar.
    protected static GameObject Player(Vector3 position)
    {
        Race.Waypoint(0, new Vector3(0, 0, 500), 20, 20);
        return Race.PlayerCar(position);
    }

    // Takes the car away for a step, then brings it to the place given, arriving at the velocity given.
    protected static void Enter(GameObject car, Vector3 at, Vector3 velocity = new Vector3())
    {
        car.transform.position = at - new Vector3(0, 0, 30);
        Engine.Step();
        car.rigidbody.velocity = velocity;
        car.transform.position = at - velocity * Time.deltaTime;
        Engine.Step();
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.05f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
    }
}
