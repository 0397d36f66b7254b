// The game's scene (level 0), built as Unity builds it when the app starts and when the game loads the level again.
using Jalsato.Service.Eden;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scene's objects: the main camera (CameraTransition, MapCamera, the BGM and SE audio sources SoundEngine looks up),
    /// the LWF camera, the debug overlay and AnimalMain, which starts the game. AnimalMain.ServerURL is the setting <see cref="ServerURL"/>.
    /// </summary>
    public static class Scene
    {
        public const int SE_SOURCE_COUNT = 4;

        /// <summary>The game server's API root AnimalMain starts from.</summary>
        public static string ServerURL;

        /// <summary>Builds the scene of the level (the game has one) and makes it the one the game's LoadLevel builds again.</summary>
        public static void Load(int pLevel)
        {
            PlayerLoop.LoadScene = Load;

            var tMainCamera = new GameObject("Main Camera");
            // the map camera sits at z 0 looking along +z: its near plane is behind it, so map taps start in front of the map
            tMainCamera.AddComponent<Camera>().nearClipPlane = -1000f;
            tMainCamera.AddComponent<CameraTransition>();
            tMainCamera.AddComponent<MapCamera>();
            tMainCamera.AddComponent<Interaction>();
            addAudioSource(tMainCamera, "BGM");
            for (int i = 1; i <= SE_SOURCE_COUNT; i++)
            {
                addAudioSource(tMainCamera, "SE" + i);
            }

            var tLwfCamera = new GameObject("LWFCamera");
            tLwfCamera.AddComponent<Camera>();
            tLwfCamera.AddComponent<LWFCamera>();

            // the harvest puzzle's camera, which the puzzle turns on while it is played
            var tHarvestCamera = new GameObject("HarvestCamera");
            // at z 0 looking along +z as the map camera: the puzzle's front (z -4) is in front of its near plane too
            tHarvestCamera.AddComponent<Camera>().nearClipPlane = -1000f;
            tHarvestCamera.AddComponent<Jalsato.Service.Eden.MiniGame.Harvest.HarvestCamera>();

            new GameObject("DebugInfo").AddComponent<DebugInfo>();

            var tMain = new GameObject("AnimalMain").AddComponent<AnimalMain>();
            tMain.ServerURL = ServerURL;
        }

        private static void addAudioSource(GameObject pParent, string pName)
        {
            var tObject = new GameObject(pName);
            tObject.transform.parent = pParent.transform;
            tObject.AddComponent<AudioSource>();
        }
    }
}
