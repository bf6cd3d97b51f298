/*
 * Rewrites the game's key rebinding method so mouse controls are no longer excluded when a player
 * rebinds an action.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using UnityEngine.InputSystem;
using static UnityEngine.InputSystem.InputActionRebindingExtensions;

namespace MouseBind.Patches
{

    [HarmonyPatch(typeof(IngamePlayerSettings), nameof(IngamePlayerSettings.RebindKey))]
    public class AllowMouseBindings
    {
        private static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> codes)
        {
            // Every instruction loading the literal "Mouse" and every call to
            // WithControlsExcluding is dropped, wherever it appears in the method.
            return codes.Where(code =>
            {
                bool strMatch = code.opcode == OpCodes.Ldstr && code.OperandIs("Mouse");
                // Removing both together keeps the evaluation stack balanced, since the call
                // consumes the string and returns a rebinding operation.
                bool callMatch = code.Calls(typeof(RebindingOperation).GetMethod(nameof(RebindingOperation.WithControlsExcluding)));

                return !strMatch && !callMatch;
            });
        }

    }
}
