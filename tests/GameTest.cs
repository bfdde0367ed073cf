using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LanteNo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine and LanteNo, an empty save folder and captured output for each test; the
/// scenes are the start program's own.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "jumper-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(dataPath);
        Engine.Reset();
        // LanteNo's registry, ids and queue are static, as the engine's state is.
        EntityManager.Instance().Reset();
        BaseGameEntity.ResetNextValidID();
        ((IList)typeof(MessageDispatcher).GetField("priorityQ", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MessageDispatcher.Instance())).Clear();
        Application.SetPersistentDataPath(dataPath);
        Scenes.Register();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        Directory.Delete(dataPath, true);
    }

    protected string Printed { get { return Output.ToString(); } }

    /// <summary>Loads a scene and lets it start.</summary>
    protected void Load(string scene, int frames = 2)
    {
        Engine.LoadScene(scene);
        Engine.Frames(frames);
    }

    protected static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        Assert.True(found != null, name + " is not active");
        return found;
    }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }

    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }

    protected static void Click(string name, int frames = 1)
    {
        Engine.Click(Find(name));
        Engine.Frames(frames);
    }

    protected static void Key(KeyCode key, int frames = 2)
    {
        Input.PressKey(key);
        Engine.Frames(frames);
    }

    protected static void Tap(float x, float y)
    {
        Input.SetMouse(new Vector3(x, y, 0), true);
        Engine.Frame();
        Input.SetMouse(new Vector3(x, y, 0), false);
        Engine.Frame();
    }

    protected static void Seconds(float seconds) { Engine.Frames((int)(seconds / Time.fixedDeltaTime)); }

    /// <summary>A LanteNo entity that keeps the extra info of each telegram it gets.</summary>
    protected class Entity : BaseGameEntity
    {
        public readonly List<object> Got = new List<object>();
        public override bool HandleMessage(Telegram msg) { Got.Add(msg.ExtraInfo); return base.HandleMessage(msg); }
    }

    /// <summary>A LanteNo state that logs each call; it handles no telegram, so the global state gets them too.</summary>
    protected class Logged : State
    {
        readonly string name;
        readonly List<string> log;
        public Logged(string name, List<string> log) { this.name = name; this.log = log; }
        public override void Enter(BaseGameEntity e) { log.Add(name + " enter"); }
        public override void Execute(BaseGameEntity e) { log.Add(name + " execute"); }
        public override void ExecuteInFixedUpdate(BaseGameEntity e) { }
        public override void Exit(BaseGameEntity e) { log.Add(name + " exit"); }
        public override bool OnMessage(BaseGameEntity e, Telegram t) { log.Add(name + " got " + e.ID + " " + t.ExtraInfo); return false; }
    }
}
