/*
 * Checks how the waypoint-driven cars behave. Each test lays out waypoints, cars or walls through
 * Race and advances the engine by single steps or a bounded loop. It then asserts on lap progress,
 * waypoint order, throttle, turn rate, speed or race position.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CarTests : EngineTest
{
    readonly Transform group = new GameObject("Enemies").transform;

    /// <summary>
    /// Every enemy is parented under the Enemies object made with this test instance, and
    /// aggressiveness defaults to 0.
    /// </summary>
    WaypointsCar Enemy(Vector3 position, int aggressiveness = 0) => Race.EnemyCar("Enemy", position, group, aggressiveness);

    [Fact]
    public void AnEnemyGoesRoundAClosedCircuitBackToItsFirstWaypoint()
    {
        Vector3[] square = { new Vector3(0, 0, 60), new Vector3(60, 0, 60), new Vector3(60, 0, 0), new Vector3(0, 0, 0) };
        for (int i = 0; i < square.Length; i++)
            Race.Waypoint(i, square[i], 14, 8);
        WaypointsCar enemy = Enemy(new Vector3(0, 0, 20));
        enemy.gameObject.SendMessage("Openflag");
        // The loop stops at a count of 10 or at 60 seconds of game time, so a car that never gets
        // round fails the assert below instead of hanging the test.
        while (enemy.total_waypoints < 10 && Time.time < 60)
            Engine.Step();
        // 1 + 2 + 3 for the waypoints, 3 for the wrap after the last, 1 on reaching the first again.
        Assert.Equal(10, enemy.total_waypoints);
        Assert.True(Vector3.Distance(square[0], enemy.transform.position) < 16);
    }

    [Fact]
    public void SortWaypointsOrdersThemByNum()
    {
        // The waypoints are created out of order (3, 1, 2, 0), so only a real sort by num passes.
        GameObject[] points = new[] { 3, 1, 2, 0 }.Select(n => Race.Waypoint(n, new Vector3(), 20, 20).gameObject).ToArray();
        Enemy(new Vector3()).SortWaypoints(points);
        Assert.Equal(new[] { 0, 1, 2, 3 }, points.Select(p => p.GetComponent<Waypoint>().num));
    }

    [Fact]
    public void InsideBrakeDistanceAnEnemyBrakesAboveTheLimitPlusItsAggressiveness()
    {
        Race.Waypoint(0, new Vector3(0, 0, 30), 20, 20);
        WaypointsCar enemy = Enemy(new Vector3(), 5);
        enemy.gameObject.SendMessage("Openflag");
        // The waypoint is at z 30. From z 0 the car brakes at 27 but accelerates at 23, while from
        // z -20, 50 away, it accelerates even at 27, so both distance and speed decide.
        foreach ((float z, float speed, float throttle) in new[] { (0f, 27f, -1f), (0f, 23f, 1f), (-20f, 27f, 1f) })
        {
            enemy.transform.position = new Vector3(0, 0, z);
            enemy.rigidbody.velocity = new Vector3(0, 0, speed);
            Engine.Step();
            Assert.Equal(throttle, enemy.gameObject.GetComponent<Car>().throttle);
        }
    }

    [Fact]
    public void AWallAheadRaisesTheTurnRateOfAnEnemyAndLessOfThePlayer()
    {
        Car enemy = Enemy(new Vector3()).gameObject.GetComponent<Car>(), player = Player(new Vector3(20, 0, 0)).GetComponent<Car>();
        GameObject[] walls = { Race.Box("Wall", new Vector3(0, 0, 5), new Vector3(4, 4, 1)), Race.Box("Wall", new Vector3(20, 0, 5), new Vector3(4, 4, 1)) };
        foreach (GameObject wall in walls)
            wall.layer = Race.wallLayer;
        // One step lets each car meet the wall 5 units in front of it.
        Engine.Step();
        Assert.Equal((50f, 10f), (enemy.velocityTurn, player.velocityTurn));
        foreach (GameObject wall in walls)
            Object.Destroy(wall);
        // A second with the walls gone lets both turn rates fall back to 0.
        Engine.Run(1);
        Assert.Equal((0f, 0f), (enemy.velocityTurn, player.velocityTurn));
    }

    [Fact]
    public void ACarJustInFrontOfAnEnemyTakesFivePercentOffItsVelocity()
    {
        Race.Waypoint(0, new Vector3(0, 0, 500), 20, 20);
        WaypointsCar behind = Enemy(new Vector3()), ahead = Enemy(new Vector3(0, 0, 5));
        // Both cars move at 10 along z, one 5 units ahead of the other. After one step the rear
        // car's speed must be 95 percent of the front one's, to 3 decimals.
        behind.rigidbody.velocity = ahead.rigidbody.velocity = new Vector3(0, 0, 10);
        Engine.Step();
        Assert.Equal(ahead.rigidbody.velocity.z * 0.95f, behind.rigidbody.velocity.z, 3);
    }

    [Fact]
    public void TheCarWithTheMostWaypointProgressIsFirst()
    {
        WaypointsCar player = Player(new Vector3(20, 0, 0)).GetComponent<WaypointsCar>(), enemy = Enemy(new Vector3());
        player.total_waypoints = 3;
        enemy.total_waypoints = 5;
        // Position is 1-based and follows total_waypoints: 5 beats 3, so the enemy is first.
        Engine.Step();
        Assert.Equal((2, 1), (player.position, enemy.position));
    }
}
