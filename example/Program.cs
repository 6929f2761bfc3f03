using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host: lays out the race, starts it, holds the touches read from standard input ("seconds x y", or
// "seconds" with no touch), then lets the race go on untouched until a level is loaded or 180 s pass.
Race.Build();
WaypointsCar[] cars = GameObject.FindGameObjectsWithTag("Player").Concat(GameObject.FindGameObjectsWithTag("enemy"))
    .Select(g => (WaypointsCar)g.GetComponent(typeof(WaypointsCar))).ToArray();
foreach (WaypointsCar car in cars)
    car.gameObject.SendMessage("Openflag");
string line;
while ((line = Console.ReadLine()) != null && Application.loadedLevelName == null)
{
    float[] touch = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray();
    Input.Hold(touch.Length < 3 ? null : new Vector2(touch[1], touch[2]));
    Run(Time.time + touch[0]);
}
Input.Hold(null);
Run(Time.time + 180);
Console.WriteLine("level loaded: " + (Application.loadedLevelName ?? "none"));

void Run(float until)
{
    while (Time.time < until - Engine.step / 2 && Application.loadedLevelName == null)
    {
        Engine.Step();
        if (Math.Round(Time.time / Engine.step) % 50 == 0)
            Print();
    }
}

void Print()
{
    CamScriptCH cam = (CamScriptCH)Camera.main.GetComponent(typeof(CamScriptCH));
    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,5:F1}s {1}", Time.time, GameObject.Find("GuiTurns(Clone)").GetComponent<TextMesh>().text ?? "-")
        + string.Concat(cars.Select(c => string.Format(CultureInfo.InvariantCulture, " | {0} {1} {2:F1}/s lap {3} place {4}",
            c.gameObject.name, c.transform.position, c.rigidbody.velocity.magnitude, c.num_vueltas, c.position)))
        + string.Format(CultureInfo.InvariantCulture, " | camera {0} altura {1:F1}", cam.transform.position, cam.altura));
}
