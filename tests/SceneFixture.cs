using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AlriZo;
using CalreRexFramework;
using UnityEngine;
using Xunit;

namespace ZenTree.Tests
{
    /// <summary>
    /// The tree editor scene built once inside the test process, as the start builds it, in a
    /// run's folder holding a copy of Assets (the working folder, where Application.dataPath points).
    /// The engine's state is one per process, so every test using it is in this collection,
    /// which runs alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class SceneCollection : ICollectionFixture<SceneFixture>
    {
        public const string Name = "in-process tree scene";
    }

    public sealed class SceneFixture
    {
        public readonly Start Files = new Start();
        public readonly string Dir;
        public readonly CoreController Core;
        public readonly MessageSpy Spy;

        /// <summary>A controller that keeps the name of every message posted.</summary>
        public sealed class MessageSpy : BaseController
        {
            public readonly List<string> Messages = new List<string>();
            public override void ReceiveMessage(BaseEvent inMessage, BaseManager sender) { Messages.Add(inMessage.msgName); }
            public int Count(string name) { return Messages.Count(m => m == name); }
        }

        public SceneFixture()
        {
            Dir = Files.WorkDir;
            Directory.SetCurrentDirectory(Dir);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Console.SetOut(TextWriter.Null);
            EngineLoop.BeginLoad();
            ZenTree.Host.TreeScene.Build();
            EngineLoop.EndLoad();
            Core = UnityEngine.Object.FindObjectsOfType<CoreController>()[0];
            Spy = new GameObject("Spy").AddComponent<MessageSpy>();
            RunUntil(() => Core.curveGenHub.isRun);
        }

        /// <summary>Runs frames, about 60 a second, until the condition holds; fails after the time-out.</summary>
        public void RunUntil(Func<bool> done, float timeout = 20f)
        {
            float end = Time.realtimeSinceStartup + timeout;
            while (!done())
            {
                Assert.True(Time.realtimeSinceStartup < end, "timed out");
                EngineLoop.RunFrame();
                Thread.Sleep(15);
            }
        }

        public void Frames(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            RunUntil(() => Time.realtimeSinceStartup >= end);
        }

        /// <summary>
        /// Replaces the tree with this XML, as opening a tree file does (without the load-frequency
        /// guard), and waits until its curves are set up.
        /// </summary>
        public void Load(string xml)
        {
            if (!Core.treeData.isEmpty) Core.TreeCleanUp();
            Core.tzTreeParserHub.ButtonAddXmlInfo(Files.Write("rules.evrivik", xml));
            Frames(0.5f);
        }

        public void LoadDefault()
        {
            Load(File.ReadAllText(Path.Combine(Dir, "Assets/StreamingAssets/3ZenTree.evrivik")));
        }

        public MetaNode Node(int id) { return Core.treeVisualData.idVisualNodeDict[id].GetComponent<MetaNode>(); }

        public string[] Pairs() { return Core.treeData.nodePairList.Select(p => p.nodeAId + "," + p.nodeBId).ToArray(); }

        /// <summary>A PNG of the given size, padded with zero bytes after its end to padTo bytes.</summary>
        public string Png(string name, int width, int height, int padTo = 0)
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            if (stream.Length < padTo) stream.SetLength(padTo);
            string path = Path.Combine(Dir, name);
            File.WriteAllBytes(path, stream.ToArray());
            return path;
        }
    }
}
