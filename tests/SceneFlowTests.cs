using DATG.OneClickCarCreator;
using UnityEngine;
using Xunit;
using ZENVOVIK;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneFlowTests
{
    private readonly GameObject boot, loadingScreen;

    public SceneFlowTests()
    {
        Engine.NewScene();
        boot = new GameObject("SceneConnector");
        boot.AddComponent<AudioSource>();
        loadingScreen = new GameObject("LoadingBG");
        loadingScreen.AddComponent<CartoonImage2D>();
        loadingScreen.transform.parent = boot.transform;
        boot.AddComponent<SceneConnector>();
    }

    internal static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(0.25f);
    }

    private int[] Go(System.Action move)
    {
        move();
        Frames(5);
        return Application.loadedLevels.ToArray();
    }

    [Fact]
    public void BootLoadsLoginOnTheFourthFrameBehindTheLoadingScreen()
    {
        Frames(3);
        Assert.Equal((1024, 576, true), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Empty(Application.loadedLevels);
        Frames(1);
        Assert.Equal(new[] { 1 }, Application.loadedLevels);
        Frames(9);
        Assert.True(loadingScreen.activeSelf);
        Frames(1);
        Assert.False(loadingScreen.activeSelf);
        Assert.True(boot.GetComponent<AudioSource>().enabled && boot.GetComponent<AudioSource>().loop);
    }

    [Fact]
    public void LevelsFollowTheMenusAndTheTrackStopsTheMusic()
    {
        Frames(14);
        SceneConnector connector = SceneConnector.SCENE_CONNECTOR;
        Assert.Equal(new[] { 2 }, Go(connector.GoToNextLevel));
        Assert.False(loadingScreen.activeSelf);
        Assert.Equal(new[] { 1 }, Go(connector.GoToPreviousLevel));
        Assert.False(loadingScreen.activeSelf);
        Go(connector.GoToNextLevel);
        GameConfigurationExtended.SELECTED_SCENE_INDEX = 1;
        Assert.Equal(new[] { 6 }, Go(connector.GoToNextLevel));
        Assert.False(boot.GetComponent<AudioSource>().enabled);

        GameConfigurationExtended.PAUSE_MODE = true;
        GameObject trackObject = new GameObject("Track");
        Assert.Equal(new[] { 6 }, Go(connector.GoToNextLevel));
        Assert.True(trackObject && !GameConfigurationExtended.PAUSE_MODE);

        Assert.Equal(new[] { 1 }, Go(connector.GoToPreviousLevel));
        Assert.True(loadingScreen.activeSelf);
    }

    [Fact]
    public void ReloadSceneLoadsTheLevelAgainBehindTheLoadingScreen()
    {
        Frames(14);
        GameObject sceneObject = new GameObject("Menu");
        CrossPlatformInputManager.SetButtonDown("ReloadScene");
        Assert.Equal(new[] { 1 }, Go(() => { }));
        Assert.False(sceneObject);
        Assert.True(loadingScreen.activeSelf);
    }

    [Fact]
    public void CircuitAddsTheNavMeshSceneToTheLoadedOne()
    {
        Application.LoadLevel(6);
        GameObject circuit = new GameObject("Circuit");
        circuit.AddComponent<GenericCircuitConfigurator>();
        Assert.Equal(new[] { 6, 7 }, Application.loadedLevels);
        Assert.True(circuit);
    }
}
