// Tests of the scene's own MonoBehaviours (Splash, CameraTransition, DebugInfo, LWFCamera) in the player loop.
using System;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SceneTests
    {
        // the camera the LWF views are shown through, as the scene holds it
        private static LWFCamera lwfCamera()
        {
            // The Camera component sits on the same GameObject as the LWFCamera; the stage-size
            // check in the LWFCamera test reads it back through gameObject.camera.
            var tObject = new GameObject("LWFCamera");
            tObject.AddComponent<Camera>();
            return tObject.AddComponent<LWFCamera>();
        }

        [Fact]
        public void SplashShowsItsPictureAtTheStageHeightFromTheFirstFrame()
        {
            PlayerLoop.Reset();
            LWFCamera tCamera = lwfCamera();

            // as Main adds it
            new GameObject("Splash").AddComponent<Splash>();
            // One frame is all the splash gets before its mesh, material and parent are checked.
            PlayerLoop.Frame();

            GameObject tSplash = GameObject.Find("Splash");
            Texture tPicture = tSplash.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
            Assert.Equal("Default-fullHD", tPicture.name);
            Assert.Same(tCamera.transform, tSplash.transform.parent);

            Vector3[] tCorners = tSplash.GetComponent<MeshFilter>().sharedMesh.vertices;
            // Vertex 1 sits above vertex 0 and vertex 0 to the right of vertex 2, so both
            // differences come out positive.
            float tHeight = tCorners[1].y - tCorners[0].y;
            float tWidth = tCorners[0].x - tCorners[2].x;
            Assert.Equal(tCamera.stageHeight, tHeight, 3);
            // The width keeps the picture's aspect ratio: with a stage height of 640 and a 1920 by
            // 1080 picture it must be 640 * 1920 / 1080, about 1137.78, to three decimal places.
            Assert.Equal(tCamera.stageHeight * tPicture.width / tPicture.height, tWidth, 3);

            // it stays until the game takes it away
            PlayerLoop.Run(30);
            Assert.Same(tSplash, GameObject.Find("Splash"));
        }

        [Fact]
        public void CameraTransitionEasesTheMainCameraToTheModelAndSavesWhereItLooks()
        {
            PlayerLoop.Reset();
            // Connectors are destroyed first so that GetInstance("Dictionary") does not reuse one
            // left by another test.
            AnimalDatabaseConnector.DestroyAll();
            CommonPresentationmodelInitializer.Initialize(AnimalDatabaseConnector.GetInstance("Dictionary"));

            // the main camera as the scene holds it; main.cs makes the camera model
            var tObject = new GameObject("Main Camera");
            Camera tCamera = tObject.AddComponent<Camera>();
            tObject.AddComponent<CameraTransition>();
            tObject.AddComponent<MapCamera>();
            // A frame runs before MapCamera.Instance is used, so the added components have been
            // through the loop once.
            PlayerLoop.Frame();
            MapCamera.Instance.InitCameraModel();

            // an island move: from far above the old place to near above the new one
            new PresentationCameraModule().SetPositionImmediately(0f, 0f, 0f, PresentationCameraModule.ISLAND_MOVE_ZOOM_FAR);
            // A second module instance starts the move; the state is then read from the model that
            // PresentationCameraModel.Get returns.
            new PresentationCameraModule().Change(2f, 1f, PresentationCameraModule.ISLAND_MOVE_ZOOM_NEAR);
            PresentationCameraModel tModel = PresentationCameraModel.Get(false);

            PlayerLoop.Frame();
            Assert.True(tModel.InTransition);
            // After one frame x lies strictly between the start 0 and the target 2, and the size
            // strictly between the far and near zooms, so the camera eases rather than jumps.
            Assert.InRange(tObject.transform.localPosition.x, 0.01f, 1.99f);
            Assert.InRange(tCamera.orthographicSize, PresentationCameraModule.ISLAND_MOVE_ZOOM_NEAR + 0.1f, PresentationCameraModule.ISLAND_MOVE_ZOOM_FAR - 0.01f);

            // RunUntil reports whether the condition held within 300 frames, which puts a limit on
            // how long the transition may take.
            Assert.True(PlayerLoop.RunUntil(() => !tModel.InTransition, 300));
            // The model's second coordinate ends up in the transform's y, while the model reports
            // it as LookAtZ.
            Assert.Equal(new Vector3(2f, 1f, 0f), tObject.transform.localPosition);
            Assert.Equal(PresentationCameraModule.ISLAND_MOVE_ZOOM_NEAR, tCamera.orthographicSize);
            Assert.Equal(2f, tModel.LookAtX, 3);
            Assert.Equal(1f, tModel.LookAtZ, 3);
        }

        [Fact]
        public void LwfCameraShowsTheStageAndRendersOnceAViewIsAdded()
        {
            PlayerLoop.Reset();
            LWFCamera tCamera = lwfCamera();
            Assert.Same(tCamera, LWFCamera.SharedInstance());
            // Orthographic size is half the visible height, so a 640 stage gives a size of 320.
            Assert.Equal(tCamera.stageHeight / 2, tCamera.gameObject.camera.orthographicSize);

            int tRendered = 0;
            tCamera.OnPostRenderAction(() => tRendered++);
            PlayerLoop.Run(2);
            // With no view under the camera, two frames pass and the action has not run.
            Assert.Equal(0, tRendered);

            // a view hung under the camera: the camera renders, the action runs after one render only
            LWFObject tView = new GameObject("view").AddComponent<LWFObject>();
            tView.transform.localPosition = new Vector3(10f, 20f, 0f);
            tCamera.Add(tView);
            Assert.Same(tCamera.transform, tView.transform.parent);
            // Add discards the view's earlier offset of (10, 20) and places it at the camera's
            // origin.
            Assert.Equal(Vector3.zero, tView.transform.localPosition);
            PlayerLoop.Run(2);
            Assert.Equal(1, tRendered);
        }

        [Fact]
        public void DebugInfoTogglesOnAFiveFingerTouchOrARightClick()
        {
            PlayerLoop.Reset();
            DebugInfo tInfo = new GameObject("DebugInfo").AddComponent<DebugInfo>();
            Func<int, Touch[]> tFingers = pCount =>
            {
                var tTouches = new Touch[pCount];
                // Each finger starts in the Began phase, 100 pixels apart along x at y 100, with
                // no movement.
                for (int i = 0; i < pCount; i++) tTouches[i] = PlayerLoop.MakeTouch(TouchPhase.Began, new Vector2(100f * i, 100f), Vector2.zero);
                return tTouches;
            };

            PlayerLoop.QueueInput(tFingers(5), Vector3.zero, false);
            PlayerLoop.QueueInput(tFingers(5), Vector3.zero, false);
            // Five fingers held over two frames toggle only once, so the trigger is a new
            // five-finger touch, not each frame it lasts.
            PlayerLoop.Run(2);
            Assert.True(tInfo.Show);

            // released, then a one-finger tap does nothing, five fingers again turn it off
            PlayerLoop.QueueInput(null, Vector3.zero, false);
            PlayerLoop.QueueInput(tFingers(1), Vector3.zero, false);
            PlayerLoop.QueueInput(null, Vector3.zero, false);
            PlayerLoop.Run(3);
            Assert.True(tInfo.Show);
            PlayerLoop.QueueInput(tFingers(5), Vector3.zero, false);
            PlayerLoop.Frame();
            Assert.False(tInfo.Show);

            // a right click turns it on, the next one off; a left click does nothing
            PlayerLoop.QueueInput(null, Vector3.zero, false);
            // The boolean is the press and the last argument the mouse button: 1 is the right
            // button, 0 the left.
            PlayerLoop.QueueInput(null, Vector3.zero, true, 1);
            PlayerLoop.Run(2);
            Assert.True(tInfo.Show);
            PlayerLoop.QueueInput(null, Vector3.zero, false);
            PlayerLoop.QueueInput(null, Vector3.zero, true, 0);
            // A released frame separates each click, so the right click at the end is counted anew
            // and turns the display off.
            PlayerLoop.QueueInput(null, Vector3.zero, false);
            PlayerLoop.QueueInput(null, Vector3.zero, true, 1);
            PlayerLoop.Run(4);
            Assert.False(tInfo.Show);
        }
    }
}
