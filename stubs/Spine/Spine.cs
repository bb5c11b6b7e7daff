// Stand-in for the Spine runtime (Spine): skeleton data read from JSON, an AnimationState that plays animations for their durations.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// A plain List&lt;T&gt; here, unlike Spine's ExposedList, which keeps its own public Items
    /// array.
    /// </summary>
    public class ExposedList<T> : List<T>
    {
    }

    public class Bone
    {
        public string Name { get; }
        public float WorldX { get; }
        public float WorldY { get; }

        internal Bone(string name, float worldX, float worldY)
        {
            Name = name;
            WorldX = worldX;
            WorldY = worldY;
        }
    }

    public class Attachment
    {
        public string Name { get; }

        internal Attachment(string name)
        {
            Name = name;
        }
    }

    public class Slot
    {
        internal readonly string name;
        private readonly Color setupColor;
        private readonly string setupAttachment;
        public float R, G, B, A;
        public Attachment Attachment { get; set; }

        internal Slot(string name, Color setupColor, string setupAttachment)
        {
            this.name = name;
            this.setupColor = setupColor;
            this.setupAttachment = setupAttachment;
            SetToSetupPose();
        }

        internal Slot Copy() => new Slot(name, setupColor, setupAttachment);

        internal void SetToSetupPose()
        {
            SetColor(setupColor);
            Attachment = setupAttachment == null ? null : new Attachment(setupAttachment);
        }

        public Color GetColor() => new Color(R, G, B, A);

        public void SetColor(Color color)
        {
            R = color.r;
            G = color.g;
            B = color.b;
            A = color.a;
        }
    }

    public class Skin
    {
        public string Name { get; }

        internal Skin(string name)
        {
            Name = name;
        }
    }

    public class EventData
    {
        public string Name { get; }

        internal EventData(string name)
        {
            Name = name;
        }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }

        internal Event(EventData data, float time)
        {
            Data = data;
            Time = time;
        }
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; }
        internal readonly List<Event> events = new List<Event>();

        internal Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    // Read from Spine-like JSON: "bones" [{name, parent, x, y}] (world position = the sum along the parents),
    // "slots" [{name, color "RRGGBBAA", attachment}], "skins" [{name}],
    // "animations" {name: {duration, events [{name, time}]}}.
    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
        internal readonly List<Bone> bones = new List<Bone>();
        internal readonly List<Slot> slots = new List<Slot>();
        internal readonly List<Skin> skins = new List<Skin>();

        internal static SkeletonData Load(string path, bool quiet)
        {
            var data = new SkeletonData();
            if (!File.Exists(path))
            {
                if (!quiet)
                    Debug.LogWarning("Spine skeleton data not found: " + path);
                return data;
            }
            JObject json = JObject.Parse(File.ReadAllText(path));
            foreach (JToken bone in json["bones"] ?? new JArray())
            {
                Bone parent = data.bones.Find(b => b.Name == (string)bone["parent"]);
                // Parents must come before their children in the file. World positions only add up
                // the local x and y, unlike Spine, which also applies parent rotation and scale,
                // and they stay fixed while animations play.
                data.bones.Add(new Bone((string)bone["name"], ((float?)bone["x"] ?? 0f) + (parent?.WorldX ?? 0f), ((float?)bone["y"] ?? 0f) + (parent?.WorldY ?? 0f)));
            }
            foreach (JToken slot in json["slots"] ?? new JArray())
            {
                uint rgba = Convert.ToUInt32((string)slot["color"] ?? "ffffffff", 16);
                var color = new Color((rgba >> 24) / 255f, (rgba >> 16 & 0xff) / 255f, (rgba >> 8 & 0xff) / 255f, (rgba & 0xff) / 255f);
                data.slots.Add(new Slot((string)slot["name"], color, (string)slot["attachment"]));
            }
            foreach (JToken skin in json["skins"] ?? new JArray())
                data.skins.Add(new Skin((string)skin["name"]));
            foreach (JProperty entry in (json["animations"] as JObject)?.Properties() ?? new JProperty[0])
            {
                var animation = new Animation(entry.Name, (float?)entry.Value["duration"] ?? 0f);
                foreach (JToken e in entry.Value["events"] ?? new JArray())
                    animation.events.Add(new Event(new EventData((string)e["name"]), (float?)e["time"] ?? 0f));
                data.Animations.Add(animation);
            }
            return data;
        }

        public Animation FindAnimation(string animationName) => Animations.Find(a => a.Name == animationName);

        public Skin FindSkin(string skinName) => skins.Find(s => s.Name == skinName);
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }
        public float A = 1f;
        private readonly List<Slot> slots;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            slots = data.slots.ConvertAll(s => s.Copy());
        }

        public Bone FindBone(string boneName) => Data.bones.Find(b => b.Name == boneName);

        public Slot FindSlot(string slotName) => slots.Find(s => s.name == slotName);

        public void SetSkin(string skinName)
        {
            // Only records the skin and leaves slot attachments as they are, unlike Spine, which
            // attaches the skin's attachments when no skin was set before.
            Skin = Data.FindSkin(skinName) ?? throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
        }

        public void SetSlotsToSetupPose()
        {
            slots.ForEach(s => s.SetToSetupPose());
        }

        public void SetToSetupPose()
        {
            // Only the slots are reset here, while Spine's SetToSetupPose resets the bones as
            // well.
            SetSlotsToSetupPose();
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; }
        public int TrackIndex { get; }
        public bool Loop { get; }
        public float TrackTime { get; internal set; }
        public event Action<TrackEntry> Complete;
        internal float delay;
        internal TrackEntry next;

        internal TrackEntry(Animation animation, int trackIndex, bool loop)
        {
            Animation = animation;
            TrackIndex = trackIndex;
            Loop = loop;
        }

        internal void OnComplete() => Complete?.Invoke(this);
    }

    // Each track plays its current entry on the frame loop: its events fire at their times, Complete at the end of the
    // animation (each loop, when looping); a queued entry follows when its delay from the start of the one before has run.
    public class AnimationState
    {
        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public event Action<TrackEntry> Complete;
        public event Action<TrackEntry, Event> Event;

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animationName, loop);
                first.delay = delay;
                return first;
            }
            while (last.next != null)
                last = last.next;
            last.next = NewEntry(trackIndex, animationName, loop);
            // A delay of zero or less counts back from the end of the last entry's single
            // duration, with no loop count or mix time taken in, unlike Spine.
            last.next.delay = delay > 0 ? delay : Math.Max(0f, last.Animation.Duration + delay);
            return last.next;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < tracks.Count)
                tracks[trackIndex] = null;
        }

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return new TrackEntry(animation, trackIndex, loop);
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                    continue;
                if (entry.delay > 0f)
                {
                    entry.delay -= delta;
                    continue;
                }
                float before = entry.TrackTime, after = entry.TrackTime += delta;
                foreach (Event e in entry.Animation.events)
                    for (int n = Crossings(entry, e.Time, before, after); n > 0; n--)
                        Event?.Invoke(entry, e);
                for (int n = Crossings(entry, entry.Animation.Duration, before, after); n > 0; n--)
                {
                    entry.OnComplete();
                    Complete?.Invoke(entry);
                }
                if (entry.next != null && after >= entry.next.delay && tracks[i] == entry)
                {
                    tracks[i] = entry.next;
                    entry.next.delay = 0f;
                }
            }
        }

        // How many times the animation time `time` is passed in the track time (before, after]: once a loop when looping.
        private static int Crossings(TrackEntry entry, float time, float before, float after)
        {
            float duration = entry.Animation.Duration;
            if (!entry.Loop || duration <= 0f)
                return before < time && time <= after ? 1 : 0;
            return (int)Math.Floor((after - time) / duration) - (int)Math.Floor((before - time) / duration);
        }
    }
}
