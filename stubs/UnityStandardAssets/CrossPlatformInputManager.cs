// Stand-in for Unity's Standard Assets CrossPlatformInputManager: only virtual axis registration,
// which Joystick calls.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static Dictionary<string, VirtualAxis> s_Axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            /// <summary>
            /// Holds only a name here; the real VirtualAxis also keeps a value set by Update.
            /// </summary>
            public string name;

            public VirtualAxis(string name)
            {
                this.name = name;
            }
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (s_Axes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            s_Axes.Add(axis.name, axis);
        }
    }
}
