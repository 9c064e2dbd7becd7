using Analytics;
using UnityEngine;
using Xunit;

/// <summary>Job 4: the map camera pans and zooms within the map's limits; a held click picks an item up for moving.</summary>
public class CameraTests
{
    /// <summary>The map camera after its start: snapped above the market at the largest normal size.</summary>
    static CameraController StartedCamera()
    {
        MapScene.Engine();
        Game.GameData.isLoaded = true;
        CameraController cc = null;
        EngineLoop.Build(() =>
        {
            cc = Camera.main.gameObject.AddComponent<CameraController>();
            cc.superMarkert = new GameObject("Market");
            cc.superMarkert.transform.position = new Vector3(0, 20, 0);
            cc.waterObject = new GameObject("Water");
            cc.waterAudioSrc = cc.waterObject.AddComponent<AudioSource>();
            cc.loadingGame = LoadingGame.Instance.gameObject;
            cc.map = cc.transform;
            cc.point = new GameObject("PinchPoint").transform;
        });
        EngineLoop.RunUntil(() => LoadingGame.loadingComplete, 60);
        EngineLoop.Run(5);
        return cc;
    }

    static void Drag(Vector2 to)
    {
        Input.SetMouse(to, true);
        Input.SetTouch(0, to, TouchPhase.Moved, new Vector2(50, 0));
        EngineLoop.Step();
    }

    [Fact]
    public void DraggingPansTheCameraAgainstTheFingerAndStopsAtTheMapEdge()
    {
        CameraController cc = StartedCamera();
        Assert.Equal(new Vector3(0, 22.5f, 0), cc.transform.position);
        Assert.Equal(CameraController.MAX_CAMERA_SIZE, Camera.main.orthographicSize);

        Input.SetMouse(new Vector2(640, 360), true);
        EngineLoop.Step();
        Drag(new Vector2(740, 360));
        Assert.Equal(-100 * 9.2f / 720, cc.transform.position.x, 3);
        Assert.Equal(22.5f, cc.transform.position.y, 3);

        Drag(new Vector2(5000, 360));
        float halfWidth = CameraController.MAX_CAMERA_SIZE * 1280 / 720;
        Assert.Equal(CameraController.MapMinX + halfWidth, cc.transform.position.x, 3);
        Assert.Empty(EngineLoop.Exceptions);
    }

    static void Pinch(float fromGap, float toGap)
    {
        Input.SetTouches();
        Input.SetTouch(0, new Vector2(700 - toGap / 2, 400), TouchPhase.Moved, new Vector2((fromGap - toGap) / 2, 0));
        Input.SetTouch(1, new Vector2(700 + toGap / 2, 400), TouchPhase.Moved, new Vector2((toGap - fromGap) / 2, 0));
        EngineLoop.Step();
    }

    [Fact]
    public void PinchingZoomsBetweenTheSmallestAndTheLargestSizeAndKeepsTheViewOnTheMap()
    {
        CameraController cc = StartedCamera();

        Pinch(100, 80);
        Assert.Equal(CameraController.MAX_CAMERA_SIZE + 20 * 0.5f / 30, Camera.main.orthographicSize, 3);
        Pinch(2000, 0);
        Assert.Equal(CameraController.MAX_CAMERA_SIZE + cc.maXadditionalZoom, Camera.main.orthographicSize, 3);
        Assert.Equal(CameraController.MAX_CAMERA_SIZE + cc.maXadditionalZoom, cc.maxCameraSize(), 3);
        Assert.True(cc.transform.position.y - Camera.main.orthographicSize >= CameraController.MapMinY - 0.001f);

        Pinch(0, 4000);
        Assert.Equal(CameraController.MIN_CAMERA_SIZE, Camera.main.orthographicSize, 3);
        Assert.Equal(0, CameraController.additionalZoom);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HoldingAClickOnAnItemPicksItUpAndDraggingMovesItCellByCell()
    {
        MapEngine e = MapScene.Engine(1);
        MapScene.Load(e, FACTORY_TYPE.BAKERY, 3, 3);
        MapItemView view = e.getItemViewWithUniqueId((int)FACTORY_TYPE.BAKERY, "3_3");
        Camera camera = Camera.main;
        camera.transform.position = new Vector3(view.transform.position.x, view.transform.position.y, -10);

        Input.SetMouse(camera.WorldToScreenPoint(view.transform.position), true);
        EngineLoop.Run(3);
        Assert.Equal(MapEngine.MAP_MODE.STATE_NORMAL, e.MapMode);
        EngineLoop.Run(6);

        Assert.Equal(MapEngine.MAP_MODE.STATE_EDIT, e.MapMode);
        Assert.Same(view, e.menuItem);
        Assert.True(MapInfo.Instance.getTilesInfo[4, 4]);

        Vector2 cell = IsoTools.IsoWorld.Instance.IsoToScreen(new Vector3(5, 2, 0));
        Input.SetMouse(camera.WorldToScreenPoint(cell), true);
        EngineLoop.Step();
        Assert.Equal(new Vector3(5, 2, 0), view.position);

        Input.SetMouse(Input.mousePosition, false);
        EngineLoop.Step();
        e.EditConfirm();
        Assert.Equal("5_2", view.Item.UniqueId);
        Assert.False(MapInfo.Instance.getTilesInfo[6, 3]);
        Assert.True(MapInfo.Instance.getTilesInfo[4, 4]);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
