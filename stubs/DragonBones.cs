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
        public string dataName;

        public TextAsset dragonBonesJSONAsset;

        public TextureAtlas[] textureAtlas;

        [Serializable]
        public class TextureAtlas
        {
        }
    }

    /// <summary>
    /// One loaded skeleton file.
    /// </summary>
    public class DragonBonesData
    {
        public string name;

        internal readonly List<ArmatureData> armatures = new List<ArmatureData>();

        internal ArmatureData FindArmature(string armatureName)
        {
            foreach (ArmatureData armature in armatures)
            {
                if (armature.name == armatureName)
                {
                    return armature;
                }
            }
            return null;
        }
    }

    internal class ArmatureData
    {
        public string name;
        public float frameRate;
        public readonly List<string> slots = new List<string>();
        public readonly List<AnimationData> animations = new List<AnimationData>();

        public AnimationData FindAnimation(string animationName)
        {
            foreach (AnimationData animation in animations)
            {
                if (animation.name == animationName)
                {
                    return animation;
                }
            }
            return null;
        }
    }

    internal class AnimationData
    {
        public string name;

        // Seconds of one play.
        public float duration;

        // The play count the data asks for; 0 loops.
        public int playTimes;
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        private readonly List<DragonBonesData> loaded = new List<DragonBonesData>();

        public void Clear(bool disposeData = true)
        {
            loaded.Clear();
        }

        /// <summary>
        /// Reads the skeleton JSON of the asset and keeps its armatures for BuildArmatureComponent.
        /// Returns null when the asset has no JSON.
        /// </summary>
        public DragonBonesData LoadData(UnityDragonBonesData data, bool isUGUI = false, float armatureScale = 0.01f, float texScale = 1.0f)
        {
            if (data == null || data.dragonBonesJSONAsset == null || string.IsNullOrEmpty(data.dragonBonesJSONAsset.text))
            {
                return null;
            }
            DragonBonesData parsed = Parse(data.dragonBonesJSONAsset.text);
            if (!string.IsNullOrEmpty(data.dataName))
            {
                parsed.name = data.dataName;
            }
            loaded.RemoveAll(d => d.name == parsed.name);
            loaded.Add(parsed);
            return parsed;
        }

        /// <summary>
        /// Builds the named armature from the loaded data: a GameObject (the given one, or a new
        /// one named after the armature) with a UnityArmatureComponent and one child per slot,
        /// each with a MeshRenderer. Null when no loaded data has that armature.
        /// </summary>
        public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName = "", string skinName = "", string textureAtlasName = "", GameObject gameObject = null, bool isUGUI = false)
        {
            ArmatureData armature = null;
            foreach (DragonBonesData data in loaded)
            {
                if (!string.IsNullOrEmpty(dragonBonesName) && data.name != dragonBonesName)
                {
                    continue;
                }
                armature = data.FindArmature(armatureName);
                if (armature != null)
                {
                    break;
                }
            }
            if (armature == null)
            {
                return null;
            }
            GameObject root = gameObject != null ? gameObject : new GameObject(armatureName);
            UnityArmatureComponent component = root.GetComponent<UnityArmatureComponent>();
            if (component == null)
            {
                component = root.AddComponent<UnityArmatureComponent>();
            }
            component.animation.armature = armature;
            foreach (string slotName in armature.slots)
            {
                GameObject slot = new GameObject(slotName);
                slot.transform.SetParent(root.transform, false);
                slot.AddComponent<MeshRenderer>();
            }
            return component;
        }

        private static DragonBonesData Parse(string json)
        {
            DragonBonesData data = new DragonBonesData();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                JsonElement rootElement = document.RootElement;
                data.name = GetString(rootElement, "name");
                float frameRate = GetNumber(rootElement, "frameRate", 24f);
                JsonElement armatures;
                if (rootElement.TryGetProperty("armature", out armatures) && armatures.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement armatureElement in armatures.EnumerateArray())
                    {
                        data.armatures.Add(ParseArmature(armatureElement, frameRate));
                    }
                }
            }
            return data;
        }

        private static ArmatureData ParseArmature(JsonElement element, float dataFrameRate)
        {
            ArmatureData armature = new ArmatureData();
            armature.name = GetString(element, "name");
            armature.frameRate = GetNumber(element, "frameRate", dataFrameRate);
            if (armature.frameRate <= 0f)
            {
                armature.frameRate = dataFrameRate > 0f ? dataFrameRate : 24f;
            }
            JsonElement slots;
            if (element.TryGetProperty("slot", out slots) && slots.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement slot in slots.EnumerateArray())
                {
                    armature.slots.Add(GetString(slot, "name"));
                }
            }
            JsonElement animations;
            if (element.TryGetProperty("animation", out animations) && animations.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement animationElement in animations.EnumerateArray())
                {
                    AnimationData animation = new AnimationData();
                    animation.name = GetString(animationElement, "name");
                    animation.duration = GetNumber(animationElement, "duration", 1f) / armature.frameRate;
                    animation.playTimes = (int)GetNumber(animationElement, "playTimes", 1f);
                    armature.animations.Add(animation);
                }
            }
            return armature;
        }

        private static string GetString(JsonElement element, string property)
        {
            JsonElement value;
            if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return string.Empty;
        }

        private static float GetNumber(JsonElement element, string property, float fallback)
        {
            JsonElement value;
            if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(property, out value) && value.ValueKind == JsonValueKind.Number)
            {
                return (float)value.GetDouble();
            }
            return fallback;
        }
    }

    /// <summary>
    /// The armature on its GameObject. Its animation time advances in Update by Time.deltaTime.
    /// </summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        private Animation animationPlayer = new Animation();

        public Animation animation
        {
            get { return animationPlayer; }
        }

        public int sortingOrder { get; set; }

        /// <summary>True once CloseCombineMeshs has been called.</summary>
        public bool combineMeshsClosed { get; private set; }

        public void CloseCombineMeshs()
        {
            combineMeshsClosed = true;
        }

        private void Update()
        {
            animationPlayer.AdvanceTime(Time.deltaTime);
        }
    }

    /// <summary>
    /// Plays the armature's animations one at a time.
    /// </summary>
    public class Animation
    {
        internal ArmatureData armature;

        private AnimationState state;

        public string lastAnimationName
        {
            get { return state != null ? state.name : null; }
        }

        /// <summary>
        /// True once the current play has run all its plays; a looping play never completes.
        /// </summary>
        public bool isCompleted
        {
            get { return state != null && state.isCompleted; }
        }

        /// <summary>
        /// Plays the named animation (null: the last one played, else the armature's first)
        /// `playTimes` times: 0 loops, a negative count uses the data's own count (1 unless the
        /// data says otherwise). Null when the armature has no such animation.
        /// </summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (armature == null)
            {
                return null;
            }
            AnimationData data;
            if (string.IsNullOrEmpty(animationName))
            {
                data = state != null ? armature.FindAnimation(state.name) : (armature.animations.Count > 0 ? armature.animations[0] : null);
            }
            else
            {
                data = armature.FindAnimation(animationName);
            }
            if (data == null)
            {
                return null;
            }
            state = new AnimationState(data.name, data.duration, playTimes < 0 ? data.playTimes : playTimes);
            return state;
        }

        internal void AdvanceTime(float deltaTime)
        {
            if (state != null)
            {
                state.AdvanceTime(deltaTime);
            }
        }
    }

    public class AnimationState
    {
        private readonly float duration;
        private float elapsed;

        internal AnimationState(string name, float duration, int playTimes)
        {
            this.name = name;
            this.duration = duration;
            this.playTimes = playTimes;
        }

        public string name { get; private set; }

        public int playTimes { get; private set; }

        public bool isCompleted
        {
            get { return playTimes > 0 && elapsed >= duration * playTimes - 1e-5f; }
        }

        internal void AdvanceTime(float deltaTime)
        {
            if (!isCompleted)
            {
                elapsed += deltaTime;
            }
        }
    }
}
