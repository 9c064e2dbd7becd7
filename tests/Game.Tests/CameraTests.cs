/*
 * Checks the map camera through simulated mouse and touch input: a one-finger drag, a tap on the
 * market, and a two-finger pinch against the size limits. Pinch builds both touches so that their
 * previous gap, recovered from position minus delta, equals fromGap and their current gap equals
 * toGap.
 */
using UnityEngine;
using Xunit;

/// <summary>The map camera pans against the finger and zooms within its limits (once David's page is closed); a tap takes it to an item, which opens.</summary>
public class CameraTests
{
    [Fact]
    public void DraggingPansTheMapAndATapOnTheMarketGlidesThereAndOpensTheShop()
    {
        GameServerStandIn.GameServer server = TownMap.Start();
        try
        {
            Transform camera = Camera.main.transform;
            Vector3 start = camera.position;
            Input.SetMouse(new Vector3(300, 250, 0), true);
            EngineLoop.Step();
            Input.SetMouse(new Vector3(500, 250, 0), true);
            Input.SetTouch(0, new Vector2(500, 250), TouchPhase.Moved, new Vector2(200, 0));
            EngineLoop.Step();
            // A drag of 200 pixels to the right moves the camera left by the same distance in
            // world units. An orthographic view spans 2 × orthographicSize over Screen.height
            // pixels, so with size 5 and height 1000 the shift is 200 × 10 / 1000 = 2 units.
            Assert.Equal(start.x - 200 * 2 * Camera.main.orthographicSize / UnityEngine.Screen.height, camera.position.x, 3);
            Assert.Equal(start.y, camera.position.y, 3);
            Input.SetMouse(new Vector3(500, 250, 0), false);
            Input.SetTouches();
            // After release the camera keeps moving over the ten frames, so it ends further left
            // than the drag alone took it.
            EngineLoop.Run(10);
            Assert.True(camera.position.x < start.x - 200 * 2 * Camera.main.orthographicSize / UnityEngine.Screen.height);
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);

            MapItemView market = TownMap.Item(FACTORY_TYPE.MARKET);
            TownMap.Tap(market);
            // Precision 0 compares the camera's x with the market's after rounding, which allows
            // for where the glide comes to rest.
            Assert.Equal(market.transform.position.x, camera.position.x, 0);
            Assert.Equal(UI_PAGES_ID.SHOP_SCREEN, UIManager.CurrentPage);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }

    static void Pinch(float fromGap, float toGap)
    {
        // Finger 0 sits at 700 − toGap/2 and has moved by (fromGap − toGap)/2, so it started at
        // 700 − fromGap/2; finger 1 mirrors it. Pinch(2000, 0) therefore closes a 2000-pixel gap
        // to nothing.
        Input.SetTouch(0, new Vector2(700 - toGap / 2, 400), TouchPhase.Moved, new Vector2((fromGap - toGap) / 2, 0));
        Input.SetTouch(1, new Vector2(700 + toGap / 2, 400), TouchPhase.Moved, new Vector2((toGap - fromGap) / 2, 0));
        EngineLoop.Step();
        Input.SetTouches();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AfterDavidsPageIsClosedByItsOkOrTheBackKeyPinchingZoomsBetweenTheSmallestAndTheLargestSizeAndKeepsTheViewOnTheMap(bool backKey)
    {
        // Starting at the roadside-shop unlock level makes a tap on the sale factory open its
        // popup.
        GameServerStandIn.GameServer server = TownMap.Start(FtueManager.ROADS_SIDE_SHOP_UNLOCK);
        try
        {
            TownMap.Tap(TownMap.Item(FACTORY_TYPE.SALE_FACTORY));
            Assert.Equal(UI_PAGES_ID.DAVID_POPUP, UIManager.CurrentPage);
            if (backKey)
            {
                Input.PressKey(KeyCode.Escape);
                EngineLoop.Step();
            }
            else
            {
                World.Press("OK", Object.FindObjectOfType<DavidPopupHandler>());
            }
            Assert.Equal(UI_PAGES_ID.NONE, UIManager.CurrentPage);
            Assert.True(MapEngine.Instance.AdvertisementsBtnHandObject.activeSelf);
            CameraController cc = CameraController.Instance;
            Pinch(2000, 0);
            // Closing the fingers zooms out to the largest size, which is the base maximum plus
            // the extra zoom allowance, and maxCameraSize() reports that same value.
            Assert.Equal(CameraController.MAX_CAMERA_SIZE + cc.maXadditionalZoom, Camera.main.orthographicSize, 3);
            Assert.Equal(Camera.main.orthographicSize, cc.maxCameraSize(), 3);
            EngineLoop.Step();
            // One more step keeps the camera so that the top of its view, y plus orthographicSize,
            // stays within MapMaxY.
            Assert.True(cc.transform.position.y + Camera.main.orthographicSize <= CameraController.MapMaxY + 0.001f);

            Pinch(0, 4000);
            // Spreading the fingers to a 4000-pixel gap zooms in to the smallest size and resets
            // the extra zoom to zero.
            Assert.Equal(CameraController.MIN_CAMERA_SIZE, Camera.main.orthographicSize, 3);
            Assert.Equal(0, CameraController.additionalZoom);
            Assert.Empty(EngineLoop.Exceptions);
        }
        finally
        {
            TownMap.Stop(server);
        }
    }
}
