using System.Linq;
using UnityEngine;
using UserData;
using Example;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game afresh in a scene through the host and runs the host's typed commands.
    /// </summary>
    static class Play
    {
        public static void Start(string scene, params string[] commands)
        {
            EngineHost.Reset();
            UserDataHelper.FirstTimeOpenApp = false;
            UnityAdsTempData.OnPlayAds = false;
            GameHost.Start(scene);
            Run(commands);
        }

        public static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                GameHost.Run(command);
            }
        }

        public static bool Logged(string text)
        {
            return EngineHost.Log.Any(line => line.Contains(text));
        }

        public static int Count(string text)
        {
            return EngineHost.Log.Count(line => line.Contains(text));
        }

        public static T Get<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }
    }
}
