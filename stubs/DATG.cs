// Small replacement for the outside car kit's DATG.OneClickCarCreator parts that this project calls,
// written from its callers: the loading overlay, the configuration, the child search, the game
// flags and the input buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DATG.OneClickCarCreator
{
    /// <summary>A 2D image with a fading value, 1 shown and 0 gone.</summary>
    public class CartoonImage2D : MonoBehaviour
    {
        private float fading;
        public void SetFading(float value) => fading = value;
        public float GetFading() => fading;
        public void DecreaseFading(float amount) => fading = Math.Max(0, fading - amount);
    }

    /// <summary>The saved configuration, made the first time it is asked for.</summary>
    public class ConfigSaver
    {
        public static ConfigSaver CONFIG;
        public static void LoadIfNotExists() => CONFIG ??= new ConfigSaver();
    }

    public static class BasicFunctions
    {
        /// <summary>The first child, depth first, with that name, or null.</summary>
        public static Transform GetTransformInChildsByName(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                Transform found = child.gameObject.name == name ? child : GetTransformInChildsByName(child, name);
                if (found) return found;
            }
            return null;
        }
    }

    public static class GameConfigurationExtended
    {
        public static bool PAUSE_MODE;
        public static int SELECTED_SCENE_INDEX;
    }

    /// <summary>Buttons pressed by SetButtonDown; GetButtonDown is true once for each press.</summary>
    public static class CrossPlatformInputManager
    {
        private static HashSet<string> pressed = new HashSet<string>();
        public static void SetButtonDown(string name) => pressed.Add(name);
        public static bool GetButtonDown(string name) => pressed.Remove(name);
    }
}
