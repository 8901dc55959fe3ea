/*
 * One static flag, shared app-wide, for whether debug display is on; it starts off.
 */
using UnityEngine;
using CalreRexFramework;
namespace AlriZo
{
    public class DebugData {
        public static bool IS_DEUBG_ON = false;
    }
}
