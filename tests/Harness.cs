using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs the Player on a fresh scene and keeps what it printed.</summary>
    public class Harness
    {
        public readonly List<string> Output = new List<string>();

        public Harness(int scene)
        {
            // Scripts may make objects while the old ones are destroyed, so clear until none is left.
            Host.Scenes[-1] = ("Empty", () => { });
            for (int i = 0; i < 3 && Host.Objects().Any(); i++)
            {
                foreach (GameObject g in Host.Objects()) Object.Destroy(g);
                Host.LoadScene(-1);
            }
            Host.QuitRequested = false;
            Host.DataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "panorama-tests");
            Host.Output = Output.Add;
            UnityEngine.Random.InitState(7);
            Player.Program.Start(scene);
        }

        public Harness Run(params string[] commands)
        {
            foreach (string c in commands) Player.Program.Run(c);
            return this;
        }

        public static GameObject Find(string name) { return Host.Objects().First(g => g.name == name); }
        public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

        public List<string> Screen()
        {
            Output.Clear();
            Run("screen");
            return Output.ToList();
        }
    }
}
