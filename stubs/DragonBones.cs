// Stands in for the DragonBones runtime for Unity (namespace DragonBones), the skeletal animation
// renderer. It draws nothing: it reads the armatures out of the DragonBones skeleton JSON (name,
// frame rate, slots, animations with their length in frames), builds one child GameObject with a
// MeshRenderer per slot, and plays animations by keeping time.

using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// The asset holding a DragonBones export: the skeleton JSON and its texture atlases.
    /// </summary>
    public class UnityDragonBonesData : ScriptableObject
    {
        public TextAsset dragonBonesJSONAsset;

        public TextureAtlas[] textureAtlas;

        [Serializable]
        public class TextureAtlas
        {
        }
    }

    internal class ArmatureData
    {
        public readonly List<string> slots = new List<string>();

        // Animation name -> seconds of one play.
        public readonly Dictionary<string, float> durations = new Dictionary<string, float>();
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        // The armatures of the loaded data, by name.
        private readonly Dictionary<string, ArmatureData> armatures = new Dictionary<string, ArmatureData>();

        public void Clear(bool disposeData)
        {
            armatures.Clear();
        }

        public void LoadData(UnityDragonBonesData data, bool isUGUI, float armatureScale, float texScale)
        {
            using JsonDocument document = JsonDocument.Parse(data.dragonBonesJSONAsset.text);
            JsonElement root = document.RootElement;
            foreach (JsonElement armature in root.GetProperty("armature").EnumerateArray())
            {
                ArmatureData parsed = new ArmatureData();
                float frameRate = Number(armature, "frameRate", Number(root, "frameRate", 24f));
                foreach (JsonElement slot in armature.GetProperty("slot").EnumerateArray())
                {
                    parsed.slots.Add(slot.GetProperty("name").GetString());
                }
                foreach (JsonElement animation in armature.GetProperty("animation").EnumerateArray())
                {
                    parsed.durations[animation.GetProperty("name").GetString()] = Number(animation, "duration", 1f) / frameRate;
                }
                armatures[armature.GetProperty("name").GetString()] = parsed;
            }
        }

        /// <summary>
        /// A new GameObject named after the armature, with a UnityArmatureComponent and one child
        /// per slot, each with a MeshRenderer. Null when no loaded data has that armature.
        /// </summary>
        public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName, string skinName, string textureAtlasName, GameObject gameObject, bool isUGUI)
        {
            ArmatureData armature;
            if (!armatures.TryGetValue(armatureName, out armature))
            {
                return null;
            }
            UnityArmatureComponent component = new GameObject(armatureName).AddComponent<UnityArmatureComponent>();
            component.animation.durations = armature.durations;
            foreach (string slotName in armature.slots)
            {
                GameObject slot = new GameObject(slotName);
                slot.transform.SetParent(component.transform, false);
                slot.AddComponent<MeshRenderer>();
            }
            return component;
        }

        private static float Number(JsonElement element, string property, float fallback)
        {
            JsonElement value;
            return element.TryGetProperty(property, out value) ? value.GetSingle() : fallback;
        }
    }

    /// <summary>
    /// The armature on its GameObject. Its animation time advances in Update by Time.deltaTime.
    /// </summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        public readonly Animation animation = new Animation();

        public int sortingOrder { get; set; }

        /// <summary>True once CloseCombineMeshs has been called.</summary>
        public bool combineMeshsClosed { get; private set; }

        public void CloseCombineMeshs()
        {
            combineMeshsClosed = true;
        }

        private void Update()
        {
            animation.timeLeft -= Time.deltaTime;
        }
    }

    public class Animation
    {
        internal Dictionary<string, float> durations = new Dictionary<string, float>();

        // Until the current play ends; infinite while nothing plays or a play loops.
        internal float timeLeft = float.PositiveInfinity;

        /// <summary>The name of the animation last played; empty before the first.</summary>
        public string lastAnimationName { get; private set; } = string.Empty;

        public bool isCompleted
        {
            get { return timeLeft <= 1e-5f; }
        }

        /// <summary>
        /// Plays the named animation `playTimes` times: 0 loops, a negative count plays once.
        /// An animation the armature lacks is not played.
        /// </summary>
        public void Play(string animationName, int playTimes = -1)
        {
            float duration;
            if (durations.TryGetValue(animationName, out duration))
            {
                timeLeft = playTimes == 0 ? float.PositiveInfinity : duration * Math.Max(playTimes, 1);
                lastAnimationName = animationName;
            }
        }
    }
}
