// Stand-in of the Unity engine: the few members that the host (example/, tests/) calls to drive
// it, in place of the Unity player: scene builders, assets, one frame, this frame's input.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Adds the code that builds the scene of that name, as its scene file would.</summary>
        public static void AddScene(string name, Action build) { Engine.scenes[name] = build; }

        /// <summary>Takes the object and its children out of the scene, as an asset; Resources.Load finds it under path.</summary>
        public static GameObject AddAsset(string path, GameObject asset)
        {
            asset.isAsset = true;
            if (path != null) Engine.assets[path] = asset;
            return asset;
        }

        /// <summary>Loads the scene now, as the player does at its start.</summary>
        public static void LoadScene(string name) { Engine.Load(name); }

        /// <summary>Runs one frame: Start, Update, LateUpdate, OnGUI, timers, destroys, a scene load.</summary>
        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        public static bool QuitRequested => Engine.quit;

        /// <summary>How many errors have been logged, scripts' exceptions among them.</summary>
        public static int Errors => Engine.errors;

        public static void Press(string button) { Input.held.Add(button); Input.down.Add(button); }
        public static void Release(string button) { if (Input.held.Remove(button)) Input.up.Add(button); }
        public static void Key(KeyCode key) { Input.keysDown.Add(key); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }

        /// <summary>Every object of the active scene, inactive ones too.</summary>
        public static GameObject[] SceneObjects() => Engine.objects.Where(g => g.InScene).ToArray();

        /// <summary>The Animator's state, such as "Base Layer.Wait".</summary>
        public static string State(Animator animator) => animator.state;

        /// <summary>Forgets every object, timer, scene, asset and input, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Engine.objects.ToList()) Engine.Remove(g);
            Engine.toDestroy.Clear();
            Engine.timedDestroy.Clear();
            Engine.invokes.Clear();
            Engine.scenes.Clear();
            Engine.assets.Clear();
            Engine.sceneName = "";
            Engine.sceneToLoad = null;
            Engine.quit = false;
            Engine.errors = 0;
            Input.held.Clear();
            Input.axes.Clear();
            Input.NextFrame();
            Time.timeScale = 1;
        }
    }
}
