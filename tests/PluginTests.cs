/*
 * xUnit checks, through the example's Host helpers, that the loaded plug-ins swap the coil-head's
 * and bracken's models and sounds, let a mouse button become a binding, and load custom .wav files
 * for the boombox and record player. The static constructor writes the files before
 * Host.LoadPlugins, so whatever the plug-ins read while waking sees them; every test then shares
 * that single load and static state such as Base.Instance. Two tests change shared state: one
 * empties and refills Base.Instance.BoomboxAudios, and one moves the working directory to an empty
 * folder for the rest of the run.
 */
using System.IO;
using System.Linq;
using HarmonyLib;
using MusicPlus;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Each test runs against the plug-ins as the start loads them, once, from a working directory
// whose config folder holds two record player files, a file that is no .wav, a .wav that is no
// audio, and one boombox song.
public class PluginTests
{
    static PluginTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        // b.wav is written before a.wav, so a sorted result shows name order rather than creation
        // order.
        foreach (var file in new[] { "Record_Player_Sounds/b.wav", "Record_Player_Sounds/a.wav", "Record_Player_Sounds/notes.txt", "Record_Player_Sounds/broken.wav", "Boombox_Sounds/song.wav" })
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine("BepInEx/config", file)));
            // Every file starts with "RIFF", which the web request treats as audio, except
            // broken.wav, whose request ends in DataProcessingError and yields no clip.
            File.WriteAllText(Path.Combine("BepInEx/config", file), file.EndsWith("broken.wav") ? "no audio" : "RIFF");
        }
        Host.LoadPlugins();
    }

    [Fact]
    public void BundlesLoadWithTheirRenderersOnTheEnemiesLayer()
    {
        // LoadAsset names each asset after its file name without the extension.
        Assert.Equal("audio", FNaFEndoCoilhead.Plugin.Audio.name);
        Assert.Equal("freddycrackneck", FreddyBracken.Plugin.NeckCrackAudio.name);
        Assert.Equal("freddyangered", FreddyBracken.Plugin.AngeredAudio.name);
        foreach (var prefab in new[] { FNaFEndoCoilhead.Plugin.Visuals, FreddyBracken.Plugin.Visuals })
            Assert.Equal(LayerMask.NameToLayer("Enemies"), Assert.Single(prefab.GetComponentsInChildren<Renderer>(true)).gameObject.layer);
    }

    [Fact]
    public void CoilheadTakesTheEndoModelAndSoundOnce()
    {
        var coilhead = Host.SpawnCoilhead();
        coilhead.gameObject.SendMessage("Update");
        coilhead.gameObject.SendMessage("Update");

        var model = coilhead.transform.Find("SpringManModel");
        Assert.False(model.Find("Body").GetComponent<Renderer>().enabled);
        Assert.False(model.Find("Head").GetComponent<Renderer>().enabled);
        // Two Update calls yet one clone: a repeated frame must not add the model again.
        Assert.Single(model.Cast<Transform>(), t => t.name == "endo(Clone)");
        Assert.NotNull(model.Find("AnimContainer/old-metarig"));
        // Same checks identity: the new mesh must be bound to the live metarig itself, not to a
        // copy of it.
        Assert.Same(model.Find("AnimContainer/metarig"), model.Find("endo(Clone)/Container/RIG_Endo.001").GetComponent<SkinnedMeshRenderer>().rootBone);
        Assert.Equal("audio", Assert.Single(coilhead.springNoises).name);
    }

    [Fact]
    public void BrackenTakesTheFreddyModelAndBothSounds()
    {
        var bracken = Host.SpawnBracken();
        bracken.gameObject.SendMessage("Start");

        var model = bracken.transform.Find("FlowermanModel");
        Assert.False(model.Find("LOD1").GetComponent<Renderer>().enabled);
        Assert.False(model.Find("AnimContainer/old-metarig/Eyes").GetComponent<Renderer>().enabled);
        Assert.Same(model.Find("AnimContainer/metarig"), model.Find("freddy(Clone)/Container/Body_Geo").GetComponent<SkinnedMeshRenderer>().rootBone);
        Assert.Equal("freddycrackneck", bracken.crackNeckSFX.name);
        Assert.Equal("freddyangered", bracken.creatureAngerVoice.clip.name);
    }

    [Fact]
    public void MouseButtonPressedDuringRebindingBecomesTheBinding()
    {
        var action = new InputAction("<Keyboard>/space");
        new GameObject().AddComponent<IngamePlayerSettings>().RebindKey(action);
        // This path contains "Mouse", which RebindKey as written excludes, so the test passes only
        // if that exclusion is lifted.
        InputSystem.Press("<Mouse>/leftButton");
        Assert.Equal("<Mouse>/leftButton", action.binding);
    }

    [Fact]
    public void MusicLoadsOnlyWavFilesSortedByName()
    {
        // notes.txt is no .wav and broken.wav yields no clip, which leaves two.
        Assert.Equal(new[] { "a.wav", "b.wav" }, Base.Instance.RecordPlayerAudios.Select(a => a.name));
        Assert.Equal("song.wav", Assert.Single(Base.Instance.BoomboxAudios).name);
    }

    [Fact]
    public void MusicFoldersAreMadeAndAnEmptyOneLoadsNone()
    {
        // The current directory stays changed for every later test in the run; Base's Awake runs
        // inside AddComponent, so the folders exist by the next line.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        var music = new GameObject().AddComponent<Base>();
        Assert.True(Directory.Exists(music.RecordPlayerPath) && Directory.Exists(music.BoomboxPath));
        Assert.Empty(music.RecordPlayerAudios);
        Assert.Empty(music.BoomboxAudios);
    }

    [Fact]
    public void BoomboxPlaysACustomSongOrAStockOneWhenThereIsNone()
    {
        var boombox = Host.SpawnBoombox();
        boombox.StartMusic(true);
        Assert.Equal("song.wav", boombox.boomboxAudio.clip.name);
        Assert.True(boombox.boomboxAudio.isPlaying && boombox.isPlayingMusic);

        var custom = Base.Instance.BoomboxAudios.ToList();
        Base.Instance.BoomboxAudios.Clear();
        boombox.StartMusic(true);
        // Restored before asserting, so a failed assertion cannot leave the shared list empty for
        // other tests.
        Base.Instance.BoomboxAudios.AddRange(custom);
        Assert.Contains(boombox.boomboxAudio.clip, boombox.musicAudios);
    }

    [Fact]
    public void BoomboxOffStopsAndResetsTheCounterOnlyWhenMusicWasPlaying()
    {
        var boombox = Host.SpawnBoombox();
        var counter = Traverse.Create(boombox).Field<int>("timesPlayedWithoutTurningOff");
        // With no music playing, StartMusic(false) must leave both the counter and the stop sound
        // alone.
        counter.Value = 3;
        boombox.StartMusic(false);
        Assert.Equal(3, counter.Value);
        Assert.Null(boombox.boomboxAudio.lastOneShot);

        boombox.StartMusic(true);
        // Set after starting, because StartMusic(true) adds one to the counter.
        counter.Value = 3;
        boombox.StartMusic(false);
        Assert.Equal(0, counter.Value);
        Assert.False(boombox.boomboxAudio.isPlaying || boombox.isPlayingMusic);
        Assert.Equal("stop click", boombox.boomboxAudio.lastOneShot.name);

        boombox.StartMusic(true);
        boombox.StartMusic(false, true);
        Assert.False(boombox.boomboxAudio.isPlaying);
        // Any drop below 1 passes; no exact pitch is required.
        Assert.True(boombox.boomboxAudio.pitch < 1f);
    }

    [Fact]
    public void RecordPlayerPlaysACustomSongWhileAnotherTriggerKeepsItsOwn()
    {
        var recordPlayer = Host.SpawnTrigger("RecordPlayerContainer", "stock record");
        var door = Host.SpawnTrigger("Door", "door creak");
        recordPlayer.PlayAudio(true);
        door.PlayAudio(true);
        Assert.Contains(recordPlayer.audioSource.clip, Base.Instance.RecordPlayerAudios);
        Assert.Equal("door creak", door.audioSource.clip.name);
    }
}
