// Stand-in for the Spine runtime (namespace Spine): an AnimationState that plays placeholder animations by name on
// simulated time and raises Complete and the animations' events, as the real one does.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    /// <summary>A placeholder animation: a name, a length in seconds (above zero) and its events.</summary>
    public class Animation
    {
        internal readonly Event[] events;

        public Animation(string name, float duration, Event[] events)
        {
            Name = name;
            Duration = duration;
            this.events = events;
        }

        public string Name { get; }
        public float Duration { get; }
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }

        public string Name { get; }
    }

    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public EventData Data { get; }
        public float Time { get; }
        public int Int { get; set; }
        public string String { get; set; }
    }

    public class TrackEntry
    {
        internal bool loop;
        internal float time;

        public Animation Animation { get; internal set; }
    }

    public class Skeleton
    {
        public bool FlipX { get; set; }
    }

    public class AnimationState
    {
        // An animation the skeleton data does not declare plays this long, without events.
        const float DefaultDuration = 1f;

        readonly Func<string, Animation> find;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        internal AnimationState(Func<string, Animation> find) { this.find = find; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { Animation = find(animationName) ?? new Animation(animationName, DefaultDuration, new Spine.Event[0]), loop = loop };
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        // Advances every track, then raises what came due in order: events up to the end, Complete, events after a
        // loop's wrap. A finished non-looping entry stays current, holding its last pose.
        internal void Update(float delta)
        {
            List<(TrackEntry entry, Spine.Event e)> due = new List<(TrackEntry, Spine.Event)>(); // e null: Complete
            foreach (TrackEntry entry in tracks)
            {
                if (entry == null)
                    continue;
                float d = entry.Animation.Duration, last = entry.time, now = last + delta;
                entry.time = now;
                if (!entry.loop)
                {
                    if (last >= d)
                        continue;
                    Collect(due, entry, last, now >= d ? float.MaxValue : now);
                    if (now >= d)
                        due.Add((entry, null));
                }
                else if ((int)(now / d) > (int)(last / d))
                {
                    Collect(due, entry, last % d, float.MaxValue);
                    due.Add((entry, null));
                    Collect(due, entry, 0, now % d);
                }
                else
                    Collect(due, entry, last % d, now % d);
            }
            foreach ((TrackEntry entry, Spine.Event e) in due)
            {
                if (e == null)
                    Complete?.Invoke(entry);
                else
                    Event?.Invoke(entry, e);
            }
        }

        static void Collect(List<(TrackEntry, Spine.Event)> due, TrackEntry entry, float from, float to)
        {
            foreach (Spine.Event e in entry.Animation.events)
                if (e.Time >= from && e.Time < to)
                    due.Add((entry, e));
        }
    }
}
