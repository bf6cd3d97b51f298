// The start: does BepInEx's part (the four plug-ins become components on one manager GameObject)
// and the game's part (spawns the enemies, rebinds a key, uses a boombox and a record player),
// printing what came out. The config folder is BepInEx/config under the working directory.
using System;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using UnityEngine.InputSystem;

// AddComponent runs Awake at once, so whatever the plug-ins do on waking is done before anything
// below is spawned.
Host.LoadPlugins();

Console.WriteLine("-- Coil-head, two frames");
var coilhead = Host.SpawnCoilhead();
// SpringManAI.Update is private, hence SendMessage; the second frame shows whether a repeat adds
// anything more, such as a second model.
coilhead.gameObject.SendMessage("Update");
coilhead.gameObject.SendMessage("Update");
var springModel = coilhead.transform.Find("SpringManModel");
Console.WriteLine($"stock body shows: {springModel.Find("Body").GetComponent<Renderer>().enabled}, head shows: {springModel.Find("Head").GetComponent<Renderer>().enabled}");
// If no endo clone hangs under the model, Find gives null and PrintSwap throws.
Host.PrintSwap(springModel, "endo(Clone)/Container/RIG_Endo.001");
Console.WriteLine($"spring noises: {string.Join(", ", coilhead.springNoises.Select(c => c.name))}");

Console.WriteLine("-- Bracken");
var bracken = Host.SpawnBracken();
// AddComponent runs only Awake, so Start has to be sent by hand.
bracken.gameObject.SendMessage("Start");
var flowermanModel = bracken.transform.Find("FlowermanModel");
// The bracken is built with AnimContainer/metarig, so old-metarig resolves only if that rig was
// renamed; otherwise Find gives null and this line throws.
Console.WriteLine($"stock LOD1 shows: {flowermanModel.Find("LOD1").GetComponent<Renderer>().enabled}, renderers under the stock rig show: {flowermanModel.Find("AnimContainer/old-metarig").gameObject.GetComponentsInChildren<Renderer>().Any(r => r.enabled)}");
Host.PrintSwap(flowermanModel, "freddy(Clone)/Container/Body_Geo");
Console.WriteLine($"neck crack: {bracken.crackNeckSFX.name}, anger voice: {bracken.creatureAngerVoice.clip.name}");

Console.WriteLine("-- Rebinding");
var jump = new InputAction("<Keyboard>/space");
// RebindKey as written excludes paths containing "Mouse": the right-button press is then skipped
// and stays pending, and "<Keyboard>/e" completes the rebinding. If the mouse press completes it
// instead, the operation leaves the started list and the e press changes nothing.
new GameObject("Settings").AddComponent<IngamePlayerSettings>().RebindKey(jump);
InputSystem.Press("<Mouse>/rightButton");
InputSystem.Press("<Keyboard>/e");
Console.WriteLine($"pressed <Mouse>/rightButton, then <Keyboard>/e: jump is bound to {jump.binding}");

Console.WriteLine("-- Boombox");
var boombox = Host.SpawnBoombox();
boombox.StartMusic(true);
Console.WriteLine($"on: plays {boombox.boomboxAudio.clip.name}");
boombox.StartMusic(false);
// StartMusic(false) as written only calls Stop, so lastOneShot stays null unless a one-shot was
// played, and the ?. then prints an empty name.
Console.WriteLine($"off: playing {boombox.boomboxAudio.isPlaying}, stop sound {boombox.boomboxAudio.lastOneShot?.name}");
boombox.StartMusic(true);
Console.WriteLine($"on: plays {boombox.boomboxAudio.clip.name}");
// StartMusic itself ignores pitchDown; if musicPitchDown runs, it takes pitch from 1 through 0.75,
// 0.5 and 0.25 to 0, then stops the audio.
boombox.StartMusic(false, true);
Console.WriteLine($"off with pitch-down: playing {boombox.boomboxAudio.isPlaying}, pitch {boombox.boomboxAudio.pitch}");

Console.WriteLine("-- Record player and another trigger");
// Both triggers get the same setup; only the parent's name tells the record player from the door.
foreach (var trigger in new[] { Host.SpawnTrigger("RecordPlayerContainer", "stock record"), Host.SpawnTrigger("Door", "door creak") })
{
    trigger.PlayAudio(true);
    Console.WriteLine($"{trigger.transform.parent.name}: plays {trigger.audioSource.clip.name}");
}

public static class Host
{
    /// <summary>
    /// All four plug-ins share one GameObject and wake in this order.
    /// </summary>
    public static void LoadPlugins()
    {
        var manager = new GameObject("BepInEx_Manager");
        manager.AddComponent<FNaFEndoCoilhead.Plugin>();
        manager.AddComponent<FreddyBracken.Plugin>();
        manager.AddComponent<MouseBind.Plugin>();
        manager.AddComponent<MusicPlus.Base>();
    }

    public static SpringManAI SpawnCoilhead()
    {
        // Gives SpringMan/SpringManModel with Body (skinned renderer), Head (mesh renderer) and
        // AnimContainer/metarig.
        var coilhead = new GameObject("SpringMan").AddComponent<SpringManAI>();
        var model = Child(coilhead.transform, "SpringManModel");
        Child(model, "Body").gameObject.AddComponent<SkinnedMeshRenderer>();
        Child(model, "Head").gameObject.AddComponent<MeshRenderer>();
        Child(Child(model, "AnimContainer"), "metarig");
        coilhead.springNoises = new[] { Clip("spring1"), Clip("spring2") };
        return coilhead;
    }

    public static FlowermanAI SpawnBracken()
    {
        // Gives Flowerman/FlowermanModel with LOD1 (skinned renderer) and
        // AnimContainer/metarig/Eyes (mesh renderer).
        var bracken = new GameObject("Flowerman").AddComponent<FlowermanAI>();
        var model = Child(bracken.transform, "FlowermanModel");
        Child(model, "LOD1").gameObject.AddComponent<SkinnedMeshRenderer>();
        Child(Child(Child(model, "AnimContainer"), "metarig"), "Eyes").gameObject.AddComponent<MeshRenderer>();
        bracken.crackNeckSFX = Clip("crackNeck");
        bracken.creatureAngerVoice = bracken.gameObject.AddComponent<AudioSource>();
        bracken.creatureAngerVoice.clip = Clip("angerVoice");
        return bracken;
    }

    public static BoomboxItem SpawnBoombox()
    {
        var boombox = new GameObject("Boombox").AddComponent<BoomboxItem>();
        boombox.boomboxAudio = boombox.gameObject.AddComponent<AudioSource>();
        boombox.musicAudios = new[] { Clip("stock song 1"), Clip("stock song 2") };
        boombox.stopAudios = new[] { Clip("stop click") };
        return boombox;
    }

    // The trigger sits on a child of the named object, with the clip it plays while true.
    public static AnimatedObjectTrigger SpawnTrigger(string objectName, string clipName)
    {
        var trigger = Child(new GameObject(objectName).transform, "Trigger").gameObject.AddComponent<AnimatedObjectTrigger>();
        trigger.audioSource = trigger.gameObject.AddComponent<AudioSource>();
        // playWhileTrue is private, so Traverse sets it by reflection.
        Traverse.Create(trigger).Field("playWhileTrue").SetValue(Clip(clipName));
        return trigger;
    }

    public static void PrintSwap(Transform model, string meshPath)
    {
        Console.WriteLine($"under {model.name}: {string.Join(", ", model.Cast<Transform>().Select(t => t.name))}");
        Console.WriteLine($"under AnimContainer: {string.Join(", ", model.Find("AnimContainer").Cast<Transform>().Select(t => t.name))}");
        // Follows the mesh's rootBone to name the rig it is bound to; a null rootBone makes the
        // next line throw.
        var rootBone = model.Find(meshPath).GetComponent<SkinnedMeshRenderer>().rootBone;
        Console.WriteLine($"{meshPath} is bound to {rootBone.parent.name}/{rootBone.name}");
    }

    /// <summary>
    /// Find takes the first child with a given name, so a duplicate name hides any later child.
    /// </summary>
    private static Transform Child(Transform parent, string name)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }

    /// <summary>
    /// Empty clips, told apart only by their names in the output.
    /// </summary>
    private static AudioClip Clip(string name) => new AudioClip { name = name };
}
