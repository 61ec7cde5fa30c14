using System.Collections.Generic;
using System.Linq;
using MISANOR.CarManagerExtended;
using MISANOR.OneClickCarCreator;
using UnityEngine;
using Xunit;
using ZENVOVIK;
using State = ZENVOVIK.GenericCrowd.State;

public class CrowdTests
{
    private readonly CarController car;
    private readonly CrowdGenerator generator;
    private readonly List<Vector3> spawnPoints;

    public CrowdTests()
    {
        Engine.NewScene();
        car = new GameObject("Car").AddComponent<CarController>();
        new GameObject("Body").AddComponent<Collider>().transform.parent = car.transform;
        new GameObject("CarManager").AddComponent<CarManagerExtended>().actualCarController = car;
        generator = Generator(new Vector3(50, 0, 0), Prefab<CityCrowd>(), Prefab<AnimalCrowd>());
        SceneFlowTests.Frames(1);
        spawnPoints = Children("_CROWD").Select(m => m.transform.position).ToList();
    }

    private static CrowdGenerator Generator(Vector3? limit, params GameObject[] prefabs)
    {
        CrowdGenerator crowdGenerator = new GameObject("CrowdGenerator").AddComponent<CrowdGenerator>();
        crowdGenerator.crowdPrefabList.AddRange(prefabs);
        crowdGenerator.BloodPrefab = new GameObject("Blood");
        crowdGenerator.BloodPrefab.AddComponent<Blood>();
        if (limit.HasValue) (crowdGenerator.PedestrianLimit_3 = new GameObject("Limit").transform).position = limit.Value;
        return crowdGenerator;
    }

    private static GameObject Prefab<T>() where T : GenericCrowd, new()
    {
        GameObject prefab = new GameObject(typeof(T).Name);
        prefab.SetActive(false);
        prefab.AddComponent<T>();
        prefab.AddComponent<NavMeshAgent>();
        prefab.AddComponent<Animation>();
        GameObject detector = new GameObject("Detector");
        detector.AddComponent<Collider>();
        detector.AddComponent<CarDetectorForCrowd>();
        detector.transform.parent = prefab.transform;
        return prefab;
    }

    private static List<GameObject> Children(string container)
    {
        Transform parent = GameObject.Find(container)?.transform;
        return Enumerable.Range(0, parent ? parent.childCount : 0).Select(i => parent.GetChild(i).gameObject).ToList();
    }

    private State CarAt(GameObject member, Component other, float distance)
    {
        car.transform.position = member.transform.position + new Vector3(distance, 0, 0);
        member.transform.GetChild(0).gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        SceneFlowTests.Frames(1);
        return member.GetComponent<GenericCrowd>().state;
    }

    private List<GameObject> MembersOn() => Children("_CROWD").Where(m => m.activeSelf).ToList();

    [Fact]
    public void ClonesStandOnTheNavMeshAroundTheLimitWithHiddenBlood()
    {
        Assert.NotEmpty(spawnPoints);
        Assert.All(spawnPoints, p => Assert.True(p.y == 0 && Vector3.Distance(p, generator.PedestrianLimit_3.position) <= 600));
        Assert.Contains(generator.GetRandomPosition(), spawnPoints);
        Assert.Equal(9, Children("_MEAT_AND_BLOOD").Count(b => !b.activeSelf && b.GetComponent<Blood>()));
    }

    [Fact]
    public void NothingSpawnsWithoutALimitOrOffTheNavMesh()
    {
        foreach (Vector3? limit in new Vector3?[] { null, new Vector3(0, 5, 0) })
        {
            Engine.NewScene();
            CrowdGenerator empty = Generator(limit, Prefab<CityCrowd>());
            SceneFlowTests.Frames(1);
            Assert.Empty(Children("_CROWD"));
            Assert.Equal(Vector3.zero, empty.GetRandomPosition());
        }
    }

    [Fact]
    public void OnlyMembersNearTheCarAreOnAndHitOnesStayOff()
    {
        Assert.All(Children("_CROWD"), m => Assert.Equal(Vector3.Distance(m.transform.position, car.transform.position) < 200, m.activeSelf));
        GameObject marked = MembersOn()[0];
        marked.GetComponent<GenericCrowd>().disableForever = true;
        SceneFlowTests.Frames(60);
        Assert.False(marked.activeSelf);

        Object.Destroy(generator.gameObject);
        Assert.Empty(CrowdGenerator.crowdList);
    }

    [Fact]
    public void TheTenthBloodReusesTheFirst()
    {
        for (int i = 1; i <= 10; i++) generator.ShowNewBlood(new Vector3(i, 0, 0));
        List<GameObject> blood = Children("_MEAT_AND_BLOOD");
        Assert.All(blood, b => Assert.True(b.activeSelf));
        Assert.Equal((new Vector3(10, 0, 0), new Vector3(2, 0, 0)), (blood[0].transform.position, blood[1].transform.position));
    }

    [Fact]
    public void EachStateGivesItsSpeedAndClipAndWalkersHeadForSpawnPoints()
    {
        GameObject person = generator.crowdPrefabList[0], animal = generator.crowdPrefabList[1];
        const string p = "Realistic_Audience_";
        var table = new (GameObject prefab, State state, float speed, string clip)[]
        {
            (person, State.idle, 0, p + "idle"), (person, State.walk, 1, p + "walk"), (person, State.run, 6, p + "run"),
            (person, State.runScared, 6, p + "runScared"), (person, State.falseRadgoll, 0, p + "falseRagdoll"),
            (animal, State.idle, 0, "idle1"), (animal, State.walk, 1, "walk"), (animal, State.run, 6, "run"),
            (animal, State.runScared, 6, "run"), (animal, State.falseRadgoll, 0, "getHit"),
        };
        foreach (var row in table)
        {
            GameObject member = (GameObject)Object.Instantiate(row.prefab);
            member.GetComponent<GenericCrowd>().state = row.state;
            member.SetActive(true);
            Assert.Equal(row.prefab == animal, CrowdGenerator.crowdList.Contains(member));
            SceneFlowTests.Frames(1);
            NavMeshAgent agent = member.GetComponent<NavMeshAgent>();
            Assert.Equal((row.speed, row.clip), (agent.speed, member.GetComponent<Animation>().clip));
            if (row.state == State.walk) Assert.Contains(agent.destination, spawnPoints);
        }
    }

    [Fact]
    public void ACarNearScaresAMemberAndACarOnItKnocksItDown()
    {
        SceneFlowTests.Frames(1);
        GameObject scared = MembersOn()[0];
        Assert.Equal(State.walk, CarAt(scared, new GameObject("Wall").AddComponent<Collider>(), 10));
        Vector3 away = scared.transform.position - new Vector3(10, 0, 0);
        Assert.Equal(State.runScared, CarAt(scared, car.transform.GetChild(0), 10));
        Assert.Equal(6f, scared.GetComponent<NavMeshAgent>().speed);
        Assert.True(Vector3.Distance(away, scared.GetComponent<NavMeshAgent>().destination) < 0.01f);
        SceneFlowTests.Frames(18);
        Assert.Equal(State.runScared, scared.GetComponent<GenericCrowd>().state);
        SceneFlowTests.Frames(1);
        Assert.Equal(State.run, scared.GetComponent<GenericCrowd>().state);

        GameObject hit = MembersOn().First(m => m != scared);
        Assert.Equal(State.falseRadgoll, CarAt(hit, car.transform.GetChild(0), 1));
        Assert.Equal(hit.transform.position, Children("_MEAT_AND_BLOOD").Single(b => b.activeSelf).transform.position);
        Assert.Equal(State.falseRadgoll, CarAt(hit, car.transform.GetChild(0), 10));
        SceneFlowTests.Frames(60);
        Assert.False(hit.activeSelf);
    }
}
