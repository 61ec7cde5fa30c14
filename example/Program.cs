// The start: plays the engine's part for these scripts. It builds what the scenes would hold, with
// the values an inspector would set, and runs frames through the engine stand-in.
using System;
using System.Linq;
using DATG.OneClickCarCreator;
using MISANOR.CarManagerExtended;
using MISANOR.OneClickCarCreator;
using UnityEngine;
using ZENVOVIK;

const float frame = 0.1f;
void RunFor(float seconds) { for (int i = 0; i < seconds / frame; i++) Engine.Frame(frame); }
int Level() => Application.loadedLevels[0];

// 1 - Boot: the scene connector with its music and loading screen.
var boot = new GameObject("SceneConnector");
boot.AddComponent<AudioSource>();
new GameObject("LoadingBG").AddComponent<CartoonImage2D>().transform.parent = boot.transform;
boot.AddComponent<SceneConnector>();
Transform loadingScreen = boot.transform.GetChild(0);
do Engine.Frame(frame); while (Application.loadedLevels.Count == 0 || loadingScreen.gameObject.activeSelf);
Console.WriteLine($"Boot: screen {Screen.width}x{Screen.height}, fullscreen {Screen.fullScreen}; level {Level()}; music plays {boot.GetComponent<AudioSource>().enabled}");

// 2 - Menus, as their buttons would.
SceneConnector.SCENE_CONNECTOR.GoToNextLevel();
RunFor(0.5f);
Console.WriteLine($"Next: level {Level()}");
GameConfigurationExtended.SELECTED_SCENE_INDEX = 1;
SceneConnector.SCENE_CONNECTOR.GoToNextLevel();
RunFor(0.5f);
Console.WriteLine($"Next: level {Level()}; music plays {boot.GetComponent<AudioSource>().enabled}");

// 3 - The track's scene.
new GameObject("Circuit").AddComponent<GenericCircuitConfigurator>();
var car = new GameObject("Car").AddComponent<CarController>();
var carBody = new GameObject("Body").AddComponent<Collider>();
carBody.transform.parent = car.transform;
new GameObject("CarManager").AddComponent<CarManagerExtended>().actualCarController = car;
GameObject Prefab<T>(string name) where T : GenericCrowd, new()
{
    var prefab = new GameObject(name);
    prefab.SetActive(false);
    prefab.AddComponent<T>();
    prefab.AddComponent<NavMeshAgent>();
    prefab.AddComponent<Animation>();
    var detector = new GameObject("Detector");
    detector.AddComponent<Collider>();
    detector.AddComponent<CarDetectorForCrowd>();
    detector.transform.parent = prefab.transform;
    return prefab;
}
var crowdGenerator = new GameObject("CrowdGenerator").AddComponent<CrowdGenerator>();
crowdGenerator.crowdPrefabList.Add(Prefab<CityCrowd>("Person"));
crowdGenerator.crowdPrefabList.Add(Prefab<AnimalCrowd>("Dog"));
crowdGenerator.BloodPrefab = new GameObject("Blood").AddComponent<Blood>().gameObject;
crowdGenerator.PedestrianLimit_3 = new GameObject("PedestrianLimit_3").transform;
RunFor(1);
Transform crowd = GameObject.Find("_CROWD").transform;
var near = Enumerable.Range(0, crowd.childCount).Select(i => crowd.GetChild(i).gameObject).Where(m => m.activeSelf).ToList();
Console.WriteLine($"Crowd: {crowd.childCount} members spawned, {near.Count} on near the car; loaded levels {string.Join(", ", Application.loadedLevels)}");

// 4 - The car near two members; the example sends the trigger as physics would.
void CarComes(GameObject member, float distance)
{
    car.transform.position = member.transform.position + new Vector3(distance, 0, 0);
    member.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter", carBody);
    Engine.Frame(frame);
}
string Describe(GameObject member) => $"{member.name}: state {member.GetComponent<GenericCrowd>().state}, speed {member.GetComponent<NavMeshAgent>().speed}, clip {member.GetComponent<Animation>().clip}";
CarComes(near[0], 10);
Console.WriteLine($"Car 10 units off: {Describe(near[0])}");
RunFor(5.1f);
Console.WriteLine($"5 s later: {Describe(near[0])}");
GameObject hit = near.Skip(1).First(m => m.activeSelf);
CarComes(hit, 1);
Transform blood = GameObject.Find("_MEAT_AND_BLOOD").transform;
Vector3 bloodAt = Enumerable.Range(0, blood.childCount).Select(blood.GetChild).First(b => b.gameObject.activeSelf).position;
Console.WriteLine($"Car 1 unit off: {Describe(hit)}; blood shows at {bloodAt}, member at {hit.transform.position}");
RunFor(6);
Console.WriteLine($"After the sweep: hit member on {hit.activeSelf}");

// 5 - Reload, then back.
CrossPlatformInputManager.SetButtonDown("ReloadScene");
RunFor(1);
Console.WriteLine($"ReloadScene: level {Level()}; crowd list holds {CrowdGenerator.crowdList.Count}");
SceneConnector.SCENE_CONNECTOR.GoToPreviousLevel();
RunFor(1);
Console.WriteLine($"Previous: level {Level()}");
