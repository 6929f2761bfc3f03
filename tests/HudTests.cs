using UnityEngine;
using Xunit;

public class HudTests : EngineTest
{
    /// <summary>
    /// The argument to MainCamera shows up as the camera's euler angles (60, 0, 0), as the first
    /// test checks, and the camera is then lifted to height 22.
    /// </summary>
    CamScriptCH Camera()
    {
        Race.Hud();
        CamScriptCH cam = Race.MainCamera(new Vector3(60, 0, 0));
        cam.transform.position = new Vector3(0, 22, 0);
        return cam;
    }

    [Fact]
    public void TheCameraHidesTheWaypointsPlacesTheHudAndFollowsThePlayersCarBySpeed()
    {
        GameObject car = Player(new Vector3(10, 2, 0));
        car.rigidbody.drag = 0;
        car.tag = "Untagged";
        CamScriptCH cam = Camera();
        // With no car tagged "Player" yet the camera waits for one.
        Engine.Step();
        car.tag = "Player";
        Assert.False(GameObject.Find("Waypoint0").GetComponent<Renderer>().enabled);
        Near(new Vector3(60, 0, 0), cam.transform.eulerAngles);
        Transform turns = GameObject.Find("GuiTurns(Clone)").transform;
        Assert.Same(cam.transform, turns.parent);
        Near(new Vector3(-9.17f, 4.81f, 14.61f), turns.localPosition);
        // With drag at 0 the car keeps this velocity, so after 10 seconds the camera holds a
        // steady offset from it, within 0.5: x +3 and z -12 here, and x -3 and z -38 for the
        // reverse velocity.
        car.rigidbody.velocity = new Vector3(10, 0, 10);
        Engine.Run(10);
        Near(car.transform.position + new Vector3(3, 22, -12), cam.transform.position, 0.5f);
        car.rigidbody.velocity = new Vector3(-10, 0, -10);
        Engine.Run(10);
        Near(car.transform.position + new Vector3(-3, 22, -38), cam.transform.position, 0.5f);
    }

    [Fact]
    public void TheCameraButtonTogglesBetweenTheHighAndTheLowView()
    {
        Player(new Vector3());
        CamScriptCH cam = Camera();
        // Each held touch at (736, 355) flips the view: the first to height 26 and maxZ 40, the
        // second back to 22 and 38.
        foreach ((float altura, float maxZ) in new[] { (26f, 40f), (22f, 38f) })
        {
            Input.Hold(new Vector2(736, 355));
            Engine.Run(2);
            Assert.Equal((altura, maxZ), ((float)System.Math.Round(cam.altura, 2), cam.maxZ));
        }
    }

    /// <summary>
    /// This is where every Enter puts the car to cross the finish line.
    /// </summary>
    static readonly Vector3 line = new Vector3(0, 0, 40);

    [Fact]
    public void ThePlayersThirdCrossingFinishesAndAWinUnlocksTheNextCircuit()
    {
        GameObject car = Player(new Vector3());
        CamScriptCH cam = Camera();
        Race.FinishLine();
        PlayerPrefs.SetInt("actualcircuitkartsmini", 3);
        // total_waypoints is still 0, so this crossing shows no lap; once it is 1, each crossing
        // counts.
        Enter(car, line);
        TextMesh turns = GameObject.Find("GuiTurns(Clone)").GetComponent<TextMesh>();
        Assert.Null(turns.text);
        car.GetComponent<WaypointsCar>().total_waypoints = 1;
        Enter(car, line);
        Assert.Equal(("Turn 1/3", 1), (turns.text, car.GetComponent<WaypointsCar>().num_vueltas));
        Enter(car, line);
        Assert.Equal("Turn 2/3", turns.text);
        // The third counted crossing ends the race: the camera lets go of the car and the text
        // stays at Turn 2/3.
        Enter(car, line);
        Assert.Null(cam.target);
        Assert.Equal("Turn 2/3", turns.text);
        Vector3 pulledFrom = cam.transform.position;
        // Even with the touch throttle at 1, the finished car keeps throttle 0 and drag 2 while
        // the camera rises and moves back in z. The level loads between 2.9 and 3.1 seconds and
        // writes 1 under circuitkartsmini1.4.
        TouchDriveControls.ACELERACION = 1;
        Engine.Run(2.9f);
        Assert.Null(cam.target);
        Assert.Equal((0f, 2f), (car.GetComponent<Car>().throttle, car.rigidbody.drag));
        Assert.True(cam.transform.position.y > pulledFrom.y && cam.transform.position.z < pulledFrom.z);
        Assert.Null(Application.loadedLevelName);
        Engine.Run(0.2f);
        Assert.Equal(("CircuitSelection", 1), (Application.loadedLevelName, PlayerPrefs.GetInt("circuitkartsmini1.4", 0)));
    }

    [Theory]
    [InlineData(10, 0, "levelkartsminilogic2", 1)]
    [InlineData(3, 5, "circuitkartsmini1.4", 0)]
    public void WinningCircuit10UnlocksTheNextLevelAndASecondPlaceNothing(int circuit, int enemyProgress, string key, int unlocked)
    {
        PlayerPrefs.SetInt("actualcircuitkartsmini", circuit);
        GameObject car = Player(new Vector3());
        // An enemy with progress 5 against the player's 1 leaves the player second, so that case
        // unlocks nothing.
        Race.EnemyCar("Enemy", new Vector3(30, 0, 0), new GameObject("Enemies").transform, 0).total_waypoints = enemyProgress;
        Camera();
        Race.FinishLine();
        car.GetComponent<WaypointsCar>().total_waypoints = 1;
        for (int i = 0; i < 3; i++)
            Enter(car, line);
        // As the host does, the race ends on the level load.
        while (Application.loadedLevelName == null && Time.time < 10)
            Engine.Step();
        Assert.Equal(("CircuitSelection", unlocked), (Application.loadedLevelName, PlayerPrefs.GetInt(key, 0)));
    }

    [Fact]
    public void AnEnemysFirstCrossingCountsItsLapAndSlowsIt()
    {
        Player(new Vector3(30, 0, 0));
        Camera();
        Race.FinishLine();
        // The enemy's own collider sits at the scene's root.
        WaypointsCar enemy = Race.EnemyCar("Enemy", new Vector3(), null, 0);
        enemy.total_waypoints = 1;
        Enter(enemy.gameObject, line);
        // The first crossing counts the lap and sets drag to 10. Once drag is put back to 1, the
        // second crossing leaves it there.
        Assert.Equal((1, 10f), (enemy.num_vueltas, enemy.rigidbody.drag));
        enemy.rigidbody.drag = 1;
        Enter(enemy.gameObject, line);
        Assert.Equal((2, 1f), (enemy.num_vueltas, enemy.rigidbody.drag));
    }
}
