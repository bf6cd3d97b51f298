// Stand-in for the two members of BepInEx's HarmonyX that plain Harmony lacks; both hand the work
// to the real Lib.Harmony.
using System;
using System.Reflection;

namespace HarmonyLib
{
    public static class HarmonyXExtensions
    {
        extension(Harmony harmony)
        {
            public static Harmony CreateAndPatchAll(Assembly assembly)
            {
                var created = new Harmony($"harmony-auto-{Guid.NewGuid()}");
                created.PatchAll(assembly);
                return created;
            }

            public void PatchAll(Type type) => harmony.CreateClassProcessor(type).Patch();
        }
    }
}
