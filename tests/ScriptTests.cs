/*
 * Checks single behaviours: a follow camera, a timed destructor, cone sparks, crash volume, a
 * turbo barrel and touch driving. Each test builds a small scene, drives it with Step, Run or
 * Enter, and checks transforms, object lifetimes or the sound lines that EngineTest captures from
 * the console.
 */
using UnityEngine;
using Xunit;

public class ScriptTests : EngineTest
{
    [Fact]
    public void SmoothFollowFindsThePlayerAfterASecondAndFollowsBehindItLookingAtIt()
    {
        GameObject car = new GameObject("PlayerCar") { tag = "Player" };
        car.transform.position = new Vector3(5, 1, 20);
        SmoothFollow follow = new GameObject("Follow Camera").AddComponent<SmoothFollow>();
        // There is no target after 0.9 seconds. Ten seconds later the camera sits 5 above and 10
        // behind a car at (5, 1, 20), at (5, 6, 10), facing along (0, -5, 10).
        Engine.Run(0.9f);
        Assert.Null(follow.target);
        Engine.Run(10);
        Near(new Vector3(5, 6, 10), follow.transform.position);
        Near(new Vector3(0, -5, 10).normalized, follow.transform.forward);
    }

    [Fact]
    public void TimedObjectDestructorDestroysItsObjectAfterTimeOutAndKeepsDetachedChildren()
    {
        GameObject parent = new GameObject("Parent");
        TimedObjectDestructor destructor = parent.AddComponent<TimedObjectDestructor>();
        destructor.timeOut = 0.5f;
        destructor.detachChildren = true;
        GameObject child = new GameObject("Child");
        child.transform.parent = parent.transform;
        Engine.Run(0.4f);
        Assert.True(parent);
        // The parent is alive at 0.4 seconds and gone at 0.6, past its 0.5 timeOut, while the
        // detached child can still be found by name.
        Engine.Run(0.2f);
        Assert.False(parent);
        Assert.Same(child, GameObject.Find("Child"));
    }

    [Fact]
    public void HittingAConeMakesSparksAtTheContactTurnedToItsNormalAtMostOnceASecondForTwoSeconds()
    {
        GameObject car = Player(new Vector3());
        Race.Box("Cone", new Vector3(0, 0, 2.5f), new Vector3(1, 2, 1)).tag = "Conos";
        Enter(car, new Vector3(0, 0, 0.2f));
        GameObject sparks = GameObject.Find("Sparks(Clone)");
        // The cone spans z 2.0 to 3.0, and 2.05 is the middle of its overlap with the car's front
        // at 2.1. The normal lies along z, the axis of least overlap, and points back toward the
        // car.
        Near(new Vector3(0, 0, 2.05f), sparks.transform.position);
        Near(new Vector3(0, 0, -1), sparks.transform.rotation * Vector3.up);
        // A second hit at once plays no sound. After a second another hit does, and by two seconds
        // the sparks are gone.
        Enter(car, new Vector3(0, 0, 0.2f));
        Assert.Equal(1, Plays("Hit"));
        Engine.Run(1);
        Enter(car, new Vector3(0, 0, 0.2f));
        Assert.Equal(2, Plays("Hit"));
        Engine.Run(1);
        Assert.False(sparks);
    }

    [Fact]
    public void TheCrashPlaysLouderForAFastHeadOnHitThanForASlowGlancingOne()
    {
        GameObject car = Player(new Vector3());
        Race.Box("Wall", new Vector3(0, 0, 2.5f), new Vector3(10, 4, 1));
        // A head-on hit at 20 plays the crash at full volume, and a sideways one at 5 plays it
        // more softly.
        Enter(car, new Vector3(0, 0, 0.6f), new Vector3(0, 0, 20));
        Assert.Contains("sound: Crash at volume 1.00", Sounds);
        Enter(car, new Vector3(0, 0, 0.2f), new Vector3(5, 0, 0));
        Assert.Contains("sound: Crash at volume 0.56", Sounds);
    }

    [Fact]
    public void TheTurboBarrelSendsTheCarAlongItsForwardAt50WithTheTextAboveItForTwoSeconds()
    {
        GameObject car = Player(new Vector3());
        // Turned 90 degrees about y, the car faces +x, so the barrel sends it to (50, 0, 0).
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        Race.Barrel(new Vector3());
        Enter(car, new Vector3());
        Assert.Equal(1, Plays("Barrel"));
        Near(new Vector3(50, 0, 0), car.rigidbody.velocity);
        GameObject text = car.transform.FindChild("TurboText(Clone)").gameObject;
        Near(car.transform.position + new Vector3(0, 5, 0), text.transform.position);
        Engine.Run(2);
        Assert.False(text);
    }

    [Fact]
    public void TouchesDriveThePlayersCarUntilTheRaceCloses()
    {
        Race.Controls();
        GameObject car = Player(new Vector3());
        Car drive = car.GetComponent<Car>();
        GUITexture acelerador = GameObject.Find("Acelerador").GetComponent<GUITexture>(), freno = GameObject.Find("Freno").GetComponent<GUITexture>();
        Input.Hold(new Vector2(700, 100));
        Engine.Step();
        // On the first step the touch does not drive yet: throttle is 0, acelerador is at alpha
        // 0.4 and freno at 0.2.
        Assert.Equal((0, 0f), (TouchDriveControls.GetAceleration(), drive.throttle));
        Assert.Equal((0.4f, 0.2f), (acelerador.color.a, freno.color.a));
        Engine.Run(1);
        Assert.Equal(1, drive.throttle);
        Assert.True(car.rigidbody.velocity.z > 5);
        Input.Hold(new Vector2(100, 400));
        Engine.Run(1);
        Assert.Equal(-1, drive.throttle);
        Assert.Equal((0.2f, 0.4f), (acelerador.color.a, freno.color.a));
        // A touch at (700, 400) sets ACELERACION to 0 and both textures to alpha 0.2.
        Input.Hold(new Vector2(700, 400));
        Engine.Step();
        Assert.Equal((0f, 0.2f, 0.2f), (TouchDriveControls.ACELERACION, acelerador.color.a, freno.color.a));
        // After CloseFlag the touch still reads 1, but the car's throttle stays 0.
        car.SendMessage("CloseFlag");
        Input.Hold(new Vector2(700, 100));
        Engine.Run(1);
        Assert.Equal((1, 0f), (TouchDriveControls.GetAceleration(), drive.throttle));
    }
}
